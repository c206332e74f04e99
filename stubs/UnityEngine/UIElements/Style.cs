// Stand-in for the Unity engine (UnityEngine.UIElements): inline styles and their values (held, not computed), the resolved style that reads them back, and UnityEngine.TextAnchor.
using System;
using System.Globalization;

namespace UnityEngine.UIElements
{
    public enum StyleKeyword
    {
        Undefined,
        Null,
        Auto,
        None,
        Initial,
    }

    public enum DisplayStyle
    {
        Flex,
        None,
    }

    public enum Visibility
    {
        Visible,
        Hidden,
    }

    public enum Position
    {
        Relative,
        Absolute,
    }

    public enum Align
    {
        Auto,
        FlexStart,
        Center,
        FlexEnd,
        Stretch,
    }

    public enum FlexDirection
    {
        Column,
        ColumnReverse,
        Row,
        RowReverse,
    }

    public enum Justify
    {
        FlexStart,
        Center,
        FlexEnd,
        SpaceBetween,
        SpaceAround,
    }

    public enum LengthUnit
    {
        Pixel,
        Percent,
    }

    /// <summary>A length in pixels or percent.</summary>
    public struct Length
    {
        public Length(float value) : this(value, LengthUnit.Pixel)
        {
        }

        public Length(float value, LengthUnit unit)
        {
            this.value = value;
            this.unit = unit;
        }

        public float value { get; set; }

        public LengthUnit unit { get; set; }

        public static implicit operator Length(float value) => new Length(value);

        public override string ToString() => value.ToString(CultureInfo.InvariantCulture) + (unit == LengthUnit.Percent ? "%" : "px");
    }

    public struct StyleLength
    {
        public StyleLength(Length v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleLength(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Length value { get; set; }

        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleLength(Length v) => new StyleLength(v);

        public static implicit operator StyleLength(float v) => new StyleLength(v);

        public static implicit operator StyleLength(StyleKeyword keyword) => new StyleLength(keyword);
    }

    /// <summary>An angle in degrees.</summary>
    public struct Angle
    {
        public Angle(float value)
        {
            this.value = value;
        }

        public float value { get; set; }
    }

    /// <summary>A rotation by an angle.</summary>
    public struct Rotate
    {
        public Rotate(Angle angle)
        {
            this.angle = angle;
        }

        public Angle angle { get; set; }
    }

    public struct StyleRotate
    {
        public StyleRotate(Rotate v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleRotate(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Rotate value { get; set; }

        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleRotate(Rotate v) => new StyleRotate(v);

        public static implicit operator StyleRotate(StyleKeyword keyword) => new StyleRotate(keyword);
    }

    public struct StyleColor
    {
        public StyleColor(Color v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleColor(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public Color value { get; set; }

        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleColor(Color v) => new StyleColor(v);

        public static implicit operator StyleColor(StyleKeyword keyword) => new StyleColor(keyword);
    }

    public struct StyleEnum<T> : IEquatable<StyleEnum<T>> where T : struct, IConvertible
    {
        public StyleEnum(T v)
        {
            value = v;
            keyword = StyleKeyword.Undefined;
        }

        public StyleEnum(StyleKeyword keyword)
        {
            value = default;
            this.keyword = keyword;
        }

        public T value { get; set; }

        public StyleKeyword keyword { get; set; }

        public static implicit operator StyleEnum<T>(T v) => new StyleEnum<T>(v);

        public static implicit operator StyleEnum<T>(StyleKeyword keyword) => new StyleEnum<T>(keyword);

        public static bool operator ==(StyleEnum<T> lhs, StyleEnum<T> rhs) => lhs.Equals(rhs);

        public static bool operator !=(StyleEnum<T> lhs, StyleEnum<T> rhs) => !lhs.Equals(rhs);

        public bool Equals(StyleEnum<T> other) => keyword == other.keyword && value.Equals(other.value);

        public override bool Equals(object obj) => obj is StyleEnum<T> other && Equals(other);

        public override int GetHashCode() => (value, keyword).GetHashCode();
    }

    /// <summary>The style properties set on an element; an unset property holds StyleKeyword.Null.</summary>
    public interface IStyle
    {
        StyleEnum<DisplayStyle> display { get; set; }
        StyleEnum<Visibility> visibility { get; set; }
        StyleEnum<Position> position { get; set; }
        StyleEnum<Align> alignItems { get; set; }
        StyleEnum<Justify> justifyContent { get; set; }
        StyleEnum<FlexDirection> flexDirection { get; set; }
        StyleEnum<TextAnchor> unityTextAlign { get; set; }
        StyleRotate rotate { get; set; }
        StyleLength width { get; set; }
        StyleLength height { get; set; }
        StyleColor color { get; set; }
        StyleColor backgroundColor { get; set; }
        StyleLength fontSize { get; set; }
        StyleLength marginLeft { get; set; }
        StyleLength marginTop { get; set; }
        StyleLength marginRight { get; set; }
        StyleLength marginBottom { get; set; }
        StyleLength paddingLeft { get; set; }
        StyleLength paddingTop { get; set; }
        StyleLength paddingRight { get; set; }
        StyleLength paddingBottom { get; set; }
    }

    internal sealed class InlineStyle : IStyle
    {
        public StyleEnum<DisplayStyle> display { get; set; } = StyleKeyword.Null;
        public StyleEnum<Visibility> visibility { get; set; } = StyleKeyword.Null;
        public StyleEnum<Position> position { get; set; } = StyleKeyword.Null;
        public StyleEnum<Align> alignItems { get; set; } = StyleKeyword.Null;
        public StyleEnum<Justify> justifyContent { get; set; } = StyleKeyword.Null;
        public StyleEnum<FlexDirection> flexDirection { get; set; } = StyleKeyword.Null;
        public StyleEnum<TextAnchor> unityTextAlign { get; set; } = StyleKeyword.Null;
        public StyleRotate rotate { get; set; } = StyleKeyword.Null;
        public StyleLength width { get; set; } = StyleKeyword.Null;
        public StyleLength height { get; set; } = StyleKeyword.Null;
        public StyleColor color { get; set; } = StyleKeyword.Null;
        public StyleColor backgroundColor { get; set; } = StyleKeyword.Null;
        public StyleLength fontSize { get; set; } = StyleKeyword.Null;
        public StyleLength marginLeft { get; set; } = StyleKeyword.Null;
        public StyleLength marginTop { get; set; } = StyleKeyword.Null;
        public StyleLength marginRight { get; set; } = StyleKeyword.Null;
        public StyleLength marginBottom { get; set; } = StyleKeyword.Null;
        public StyleLength paddingLeft { get; set; } = StyleKeyword.Null;
        public StyleLength paddingTop { get; set; } = StyleKeyword.Null;
        public StyleLength paddingRight { get; set; } = StyleKeyword.Null;
        public StyleLength paddingBottom { get; set; } = StyleKeyword.Null;
    }

    /// <summary>The values an element is drawn with; here, with no layout, those of its inline style (0 when unset).</summary>
    public interface IResolvedStyle
    {
        float width { get; }
        float height { get; }
    }

    internal sealed class ResolvedStyle : IResolvedStyle
    {
        private readonly IStyle style;

        public ResolvedStyle(IStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// Unity fills resolvedStyle from the computed layout, in pixels; this stub reads the
        /// inline width back instead. A keyword of Undefined means a value was set, so its number
        /// is returned as is and its unit is ignored (a width of 50% gives 50). Any keyword, such
        /// as Null for an unset width or Auto, gives 0.
        /// </summary>
        public float width => style.width.keyword == StyleKeyword.Undefined ? style.width.value.value : 0;

        /// <summary>
        /// Works like width: an inline height of 20px gives 20 and an unset one gives 0, never a
        /// laid-out size.
        /// </summary>
        public float height => style.height.keyword == StyleKeyword.Undefined ? style.height.value.value : 0;
    }
}

namespace UnityEngine
{
    /// <summary>Where text sits in its box.</summary>
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }
}
