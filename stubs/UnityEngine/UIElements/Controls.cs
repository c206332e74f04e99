// Stand-in for the Unity engine (UnityEngine.UIElements): the controls (Label, Button, fields, Image, ScrollView, ListView, TemplateContainer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.UIElements
{
    /// <summary>An element showing a text.</summary>
    public class TextElement : VisualElement
    {
        public string text { get; set; } = "";

        internal override void SetUxmlAttribute(string attribute, string value)
        {
            if (attribute == "text") text = value;
            else base.SetUxmlAttribute(attribute, value);
        }
    }

    public class Label : TextElement
    {
        public Label()
        {
        }

        public Label(string text)
        {
            this.text = text;
        }
    }

    /// <summary>A button. A click (<see cref="Click"/>, or SendEvent of a ClickEvent on it or on an element
    /// inside it) raises <see cref="clicked"/>, then the ClickEvent callbacks.</summary>
    public class Button : TextElement
    {
        public Button() : this(null)
        {
        }

        public Button(Action clickEvent)
        {
            clicked += clickEvent;
            RegisterCallback<ClickEvent>(_ => clicked?.Invoke());
        }

        public event Action clicked;

        /// <summary>Clicks the button as a user would: sends it a ClickEvent. A disabled button ignores it.</summary>
        public void Click() => SendEvent(new ClickEvent { target = this });
    }

    /// <summary>A control with a label and a value. Setting a different <see cref="value"/> sends a
    /// ChangeEvent (it goes down to the field and bubbles up); SetValueWithoutNotify sends nothing.</summary>
    public abstract class BaseField<TValueType> : VisualElement, INotifyValueChanged<TValueType>
    {
        private TValueType fieldValue;

        public string label { get; set; }

        public virtual TValueType value
        {
            get => fieldValue;
            set
            {
                if (EqualityComparer<TValueType>.Default.Equals(fieldValue, value)) return;
                var previous = fieldValue;
                SetValueWithoutNotify(value);
                var evt = ChangeEvent<TValueType>.GetPooled(previous, fieldValue);
                evt.target = this;
                SendEvent(evt);
            }
        }

        public virtual void SetValueWithoutNotify(TValueType newValue) => fieldValue = newValue;

        /// <summary>A value written in UXML.</summary>
        internal virtual TValueType ParseValue(string text) =>
            (TValueType)Convert.ChangeType(text, typeof(TValueType), CultureInfo.InvariantCulture);
    }

    /// <summary>A field the user types into.</summary>
    public abstract class TextInputBaseField<TValueType> : BaseField<TValueType>
    {
        public bool isReadOnly { get; set; }
    }

    public class TextField : TextInputBaseField<string>
    {
        public TextField()
        {
            SetValueWithoutNotify("");
        }
    }

    public class IntegerField : TextInputBaseField<int>
    {
    }

    public class DoubleField : TextInputBaseField<double>
    {
    }

    public class Toggle : BaseField<bool>
    {
    }

    /// <summary>A toggle drawn as a radio button; a click checks it. Checking it first unchecks the other radio
    /// buttons of its tree (Unity groups the radio buttons that have no group box by their panel).</summary>
    public class RadioButton : BaseField<bool>
    {
        public RadioButton()
        {
            RegisterCallback<ClickEvent>(_ => value = true);
        }

        public override void SetValueWithoutNotify(bool newValue)
        {
            if (newValue)
            {
                var top = this as VisualElement;
                while (top.parent != null) top = top.parent;
                foreach (var radio in top.Query<RadioButton>().ToList()) if (radio != this) radio.value = false;
            }
            base.SetValueWithoutNotify(newValue);
        }
    }

    /// <summary>A choice among <see cref="choices"/>.</summary>
    public class DropdownField : BaseField<string>
    {
        private List<string> choiceList = new List<string>();

        public List<string> choices
        {
            get => choiceList;
            set => choiceList = value ?? throw new ArgumentNullException(nameof(value));
        }
    }

    /// <summary>A slider; its value stays between <see cref="lowValue"/> and <see cref="highValue"/>.</summary>
    public abstract class BaseSlider<TValueType> : BaseField<TValueType> where TValueType : IComparable<TValueType>
    {
        private TValueType low;
        private TValueType high;

        protected BaseSlider(TValueType start, TValueType end)
        {
            low = start;
            high = end;
        }

        public TValueType lowValue
        {
            get => low;
            set
            {
                low = value;
                this.value = this.value;
            }
        }

        public TValueType highValue
        {
            get => high;
            set
            {
                high = value;
                this.value = this.value;
            }
        }

        public override TValueType value
        {
            get => base.value;
            set => base.value = Clamp(value);
        }

        public override void SetValueWithoutNotify(TValueType newValue) => base.SetValueWithoutNotify(Clamp(newValue));

        internal override void SetUxmlAttribute(string attribute, string value)
        {
            switch (attribute)
            {
                case "low-value":
                    low = ParseValue(value);
                    break;
                case "high-value":
                    high = ParseValue(value);
                    break;
                default:
                    base.SetUxmlAttribute(attribute, value);
                    break;
            }
        }

        private TValueType Clamp(TValueType v)
        {
            TValueType min = low, max = high;
            if (min.CompareTo(max) > 0) (min, max) = (max, min);
            return v.CompareTo(min) < 0 ? min : v.CompareTo(max) > 0 ? max : v;
        }
    }

    public class SliderInt : BaseSlider<int>
    {
        public SliderInt() : this(0, 10)
        {
        }

        public SliderInt(int start, int end) : base(start, end)
        {
        }
    }

    /// <summary>Shows a texture or a sprite, tinted with <see cref="tintColor"/>.</summary>
    public class Image : VisualElement
    {
        private Texture texture;
        private Sprite spriteValue;

        public Texture image
        {
            get => texture;
            set
            {
                texture = value;
                if (value != null) spriteValue = null;
            }
        }

        public Sprite sprite
        {
            get => spriteValue;
            set
            {
                spriteValue = value;
                if (value != null) texture = null;
            }
        }

        public Color tintColor { get; set; } = Color.white;
    }

    /// <summary>A scrolling area; its children go into <see cref="contentContainer"/>.</summary>
    public class ScrollView : VisualElement
    {
        private readonly VisualElement content = new VisualElement { name = "unity-content-container" };

        public ScrollView()
        {
            HierarchyAdd(content);
        }

        public override VisualElement contentContainer => content;
    }

    public enum SelectionType
    {
        None,
        Single,
        Multiple,
    }

    /// <summary>A list of rows: setting <see cref="itemsSource"/>, <see cref="makeItem"/> or <see cref="bindItem"/>,
    /// <see cref="RefreshItems"/> removes the rows and builds one for each item
    /// (makeItem, added, then bindItem(row, index)). All rows are built: there is no virtualization.</summary>
    public class ListView : VisualElement
    {
        private readonly List<VisualElement> rows = new List<VisualElement>();
        private IList source;
        private Func<VisualElement> make;
        private Action<VisualElement, int> bind;

        public IList itemsSource
        {
            get => source;
            set
            {
                source = value;
                RefreshItems();
            }
        }

        public Func<VisualElement> makeItem
        {
            get => make;
            set
            {
                if (value == make) return;
                make = value;
                RefreshItems();
            }
        }

        public Action<VisualElement, int> bindItem
        {
            get => bind;
            set
            {
                if (value == bind) return;
                bind = value;
                RefreshItems();
            }
        }

        public Action<VisualElement, int> unbindItem { get; set; }

        public SelectionType selectionType { get; set; } = SelectionType.Single;

        public float fixedItemHeight { get; set; } = 22;


        public void RefreshItems()
        {
            for (int i = 0; i < rows.Count; i++) unbindItem?.Invoke(rows[i], i);
            rows.Clear();
            Clear();
            if (source == null || (make == null && bind != null)) return;

            for (int i = 0; i < source.Count; i++)
            {
                var row = MakeRow();
                rows.Add(row);
                Add(row);
                BindRow(row, i);
            }
        }

        // Without makeItem, a row is a Label showing the item (as in Unity); a row made before bindItem is set stays unbound.
        private VisualElement MakeRow() => make != null ? make() : new Label();

        private void BindRow(VisualElement row, int index)
        {
            if (bind != null) bind(row, index);
            else if (make == null && row is Label label) label.text = source[index]?.ToString() ?? "null";
        }
    }

    /// <summary>The root of a tree cloned from a VisualTreeAsset.</summary>
    public class TemplateContainer : VisualElement
    {
    }
}
