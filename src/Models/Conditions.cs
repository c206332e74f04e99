/*
 * Nested condition tables: group name, then entry name, then three keyed value sets (Values,
 * Terms, Coefficients) plus numeric ranges. The indexer picks a set by ConditionType. Each
 * ConditionValue holds a main number with named extra numbers and compares by the main number.
 */
using System;
using System.Collections.Generic;
using Helpers;

namespace Models
{
    public enum ConditionType { Values, Terms, Coefficients }

    public class Conditions : Dictionary<string, ConditionGroup>
    {
    }

    public class ConditionGroup : Dictionary<string, ConditionValues>
    {
    }

    public class ConditionValues
    {
        public Dictionary<string, ConditionValue> Values { get; set; } = new Dictionary<string, ConditionValue>();
        public Dictionary<string, ConditionValue> Terms { get; set; } = new Dictionary<string, ConditionValue>();
        public Dictionary<string, ConditionValue> Coefficients { get; set; } = new Dictionary<string, ConditionValue>();
        public Dictionary<string, Pair<double, double>> Ranges { get; set; } = new Dictionary<string, Pair<double, double>>();

        public Dictionary<string, ConditionValue> this[ConditionType type]
        {
            // Any type other than Values or Terms, including an undefined enum value, selects
            // Coefficients.
            get => type switch
            {
                ConditionType.Values => Values,
                ConditionType.Terms => Terms,
                _ => Coefficients
            };
            set
            {
                switch (type)
                {
                    case ConditionType.Values: Values = value; break;
                    case ConditionType.Terms: Terms = value; break;
                    default: Coefficients = value; break;
                }
            }
        }
    }

    public class ConditionValue : IComparable<ConditionValue>, IComparable
    {
        public double Value { get; set; }
        public Dictionary<string, double> Values { get; set; } = new Dictionary<string, double>();

        /// <summary>
        /// Throws KeyNotFoundException for a missing key.
        /// </summary>
        public double this[string key] => Values[key];

        /// <summary>
        /// Lets a ConditionValue be used directly as a double; a null instance throws.
        /// </summary>
        public static implicit operator double(ConditionValue value) => value.Value;

        /// <summary>
        /// A null other is treated as double.MinValue, so 3.0, for example, compares greater than
        /// null.
        /// </summary>
        public int CompareTo(ConditionValue other) => Value.CompareTo(other?.Value ?? double.MinValue);

        public int CompareTo(object obj) => CompareTo(obj as ConditionValue);
    }
}
