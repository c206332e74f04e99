/*
 * Holds a numeric parameter as a fixed-point integer in hundredths, clamped between optional
 * bounds, and keeps a per-date log of changes made to it. The constructors and the + and -
 * operators scale their input by 100 and clamp it. The | and ^ operators do the same and also log
 * the clamped amount under the current App.memory.Date, while AddChange logs an amount without
 * touching Value. LastChange and ChangesForWeek read the log back, ClearChanges prunes it, and the
 * implicit conversions turn the stored hundredths into int or double.
 */
using ExtUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models
{
    [Serializable]
    public class ParameterValue : IComparable<ParameterValue>
    {
        private const int Count = 1;

        /// <summary>
        /// Stored in hundredths: 2.5 is kept as 250, so every reader divides by 100.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Both bounds are in hundredths; the int.MaxValue and int.MinValue defaults leave the
        /// value unbounded.
        /// </summary>
        public int MaxValue = int.MaxValue;

        public int MinValue = int.MinValue;

        /// <summary>
        /// Maps each date to the amounts logged that day, in hundredths, in the order they were
        /// added.
        /// </summary>
        public Dictionary<Date, List<int>> Changes = new Dictionary<Date, List<int>>();

        public ParameterValue()
        {
            
        }

        public ParameterValue(int value)
        {
            Value = (value * 100);
        }

        public ParameterValue(double value)
        {
            // Convert.ToInt32 rounds the scaled double to the nearest integer instead of
            // truncating it.
            Value = Convert.ToInt32(value * 100);
        }

        public ParameterValue(int value, int maxValue)
        {
            MaxValue = (maxValue * 100);
            // The bound is scaled before clamping, so new ParameterValue(12, 10) stores 1000;
            // MinValue keeps its int.MinValue default here.
            Value = Math.Max(Math.Min((value * 100), MaxValue), MinValue);
        }

        public ParameterValue(double value, double maxValue)
        {
            MaxValue = Convert.ToInt32(maxValue * 100);
            Value = Math.Max(Math.Min(Convert.ToInt32(value * 100), MaxValue), MinValue);
        }

        public ParameterValue(int value, int maxValue, int minValue)
        {
            MaxValue = (maxValue * 100); MinValue = (minValue * 100);
            Value = Math.Max(Math.Min((value * 100), MaxValue), MinValue);
        }

        public ParameterValue(double value, double maxValue, double minValue)
        {
            MaxValue = Convert.ToInt32(maxValue * 100); MinValue = Convert.ToInt32(minValue * 100);
            Value = Math.Max(Math.Min(Convert.ToInt32(value * 100), MaxValue), MinValue);
        }

        /// <summary>
        /// Takes the entries dated at or after App.memory.Date - 1, then the last such entry's list
        /// and its last element, giving 0 when there is none; a final logged 150 gives 1.5.
        /// </summary>
        public double LastChange => (Changes.Where(item => item.Key >= App.memory.Date - 1).Select(item => item.Value).LastOrDefault() ?? new List<int>()).LastOrDefault() / 100.0;

        /// <summary>
        /// Sums every logged amount in the same window as LastChange, dividing each day's integer
        /// total by 100.0, so days of 150 and -50 give 1.0.
        /// </summary>
        public double ChangesForWeek => Changes.Where(item => item.Key >= App.memory.Date - 1).Sum(item => item.Value.Sum() / 100.0);

        /// <summary>
        /// A null date discards the whole log; otherwise a new dictionary keeps only entries dated
        /// at or after that date.
        /// </summary>
        public void ClearChanges(Date date = null) =>
            Changes = date == null ? new Dictionary<Date, List<int>>() : Changes.Where(item => item.Key >= date).ToDictionary(item => item.Key, item => item.Value);

        /// <summary>
        /// Logs an amount under the given date without altering Value; the bounds computed below
        /// only limit how much is recorded.
        /// </summary>
        public void AddChange(Date date, double value)
        {
            int val = Convert.ToInt32(value * 100);
            long v = Value;
            // min is the distance down to MinValue and max the distance up to MaxValue, each 0
            // once Value sits at that bound; the long stops the subtraction overflowing. With
            // Value 950 and MaxValue 1000, max is 50.
            int min = MinValue < v ? (int)Math.Max(MinValue - v, int.MinValue) : 0;
            int max = MaxValue > v ? (int)Math.Min(MaxValue - v, int.MaxValue) : 0;

            val = NumExtensions.MinMax(val, min, max);

            // An amount that comes out as zero is not logged, so no empty entry is created for the
            // date.
            if (val == 0) return;

            if (!Changes.ContainsKey(date)) Changes.Add(date, new List<int>());

            Changes[date].Add(val);
        }

        public static ParameterValue operator +(ParameterValue source, double value)
        {
            // A zero addend returns the same instance, not a copy, so the caller shares its
            // Changes dictionary.
            if (value.CompareTo(0.0) == 0)
                return source;

            // Value is shifted and clamped to the source's bounds: 950 plus 1.0 with MaxValue 1000
            // gives 1000.
            ParameterValue newParameter = new ParameterValue()
            {
                Changes = new Dictionary<Date, List<int>>(),
                Value = Math.Max(Math.Min((source.Value + Convert.ToInt32(value * 100)), source.MaxValue), source.MinValue),
                MaxValue = source.MaxValue,
                MinValue = source.MinValue
            };

            // Each day's list is copied, so logging on the result leaves the source's log
            // unchanged.
            foreach (var item in source.Changes)
            {
                newParameter.Changes.Add(item.Key, new List<int>(item.Value));
            }

            return newParameter;
        }

        public static ParameterValue operator -(ParameterValue source, double value) => source + (-value);

        public static ParameterValue operator |(ParameterValue source, double value)
        {
            if (value.CompareTo(0.0) == 0)
                return source;

            Date date = App.memory.Date;

            var newParameter = source + value;

            int val = Convert.ToInt32(value * 100);
            // The room is measured from source.Value before the addition, as AddChange measures
            // it.
            int min = source.MinValue < source.Value ? (int)Math.Max((long)source.MinValue - source.Value, int.MinValue) : 0;
            int max = source.MaxValue > source.Value ? (int)Math.Min((long)source.MaxValue - source.Value, int.MaxValue) : 0;

            val = NumExtensions.MinMax(val, min, max);

            if (val == 0) return newParameter;

            if (!newParameter.Changes.ContainsKey(date)) newParameter.Changes.Add(date, new List<int>());

            newParameter.Changes[date].Add(val);

            return newParameter;
        }

        /// <summary>
        /// Subtracts and logs the decrease, like | with a negated value.
        /// </summary>
        public static ParameterValue operator ^(ParameterValue source, double value) => source | (-value);

        /// <summary>
        /// Integer division truncates toward zero, so 250 gives 2 and -250 gives -2.
        /// </summary>
        public static implicit operator int(ParameterValue source) => source.Value / 100;

        public static implicit operator double(ParameterValue source) => (double)source.Value / 100;

        public int ToInt32() =>
            (int)this;

        public double ToDouble() =>
            (double)this;

        /// <summary>
        /// The hundredths below the whole part: 250 gives 50, and since the remainder keeps the
        /// sign of Value, -250 gives -50.
        /// </summary>
        public int Progress => Value % 100;

        public override string ToString() => $"{Value / 100}";

        public int CompareTo(ParameterValue other)
        {
            // The same reference returns 0 at once; a null other ranks below this instance.
            if ((object)this == (object)other) return 0;

            return (other != null) ? this.Value.CompareTo(other.Value) : 1;
        }
    }
}
