/*
 * Tracks reputation as a per-date log of double amounts and reports totals after cutting each
 * amount to whole hundredths. Reputation gives all-time totals and per-year sums.
 * DisplayReputation wraps a Reputation, shares its dictionary and, when converted, sums only the
 * entries whose year passes IsBetween for a window ending at a given year.
 */
using ExtUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Models
{
    [Serializable]
    public class Reputation
    {
        /// <summary>
        /// Each amount is cut to whole hundredths before summing, so 1.239 adds 1.23 to its year.
        /// </summary>
        [JsonIgnore]
        public double this[int key] => 
            Changes.Where(item => item.Key.Year == key).Sum(item => (int)(item.Value * 100)) / 100.0;

        public Dictionary<Date, double> Changes = new Dictionary<Date, double>();

        /// <summary>
        /// Integer division drops the fraction of the hundredths total, so 12.75 becomes 12.
        /// </summary>
        public static implicit operator int(Reputation reputation) =>
            reputation.Changes.Sum(item => (int)(item.Value * 100)) / 100;

        public static implicit operator double(Reputation reputation) =>
            reputation.Changes.Sum(item => (int)(item.Value * 100)) / 100.0;

        public override string ToString() => 
            Convert.ToDouble((int)this).ToString(CultureInfo.InvariantCulture);
    }

    public class DisplayReputation
    {
        private readonly Reputation reputation;
        private readonly int year;
        private readonly int count;

        public DisplayReputation(Reputation reputation, int year, int count = 5)
        {
            this.reputation = reputation;
            this.year = year;
            this.count = count;
        }

        public double this[int key] =>
            reputation.Changes.Where(item => item.Key.Year == key).Sum(item => (int)(item.Value * 100)) / 100.0;

        /// <summary>
        /// Returns the wrapped dictionary itself, so edits show up through both objects.
        /// </summary>
        public Dictionary<Date, double> Changes => reputation.Changes;

        public static implicit operator double(DisplayReputation reputation)
        {            
            // The window starts count years before year: with year 10 and the default 5, years are
            // tested against 5 and 10, with true as IsBetween's third argument.
            var begin = reputation.year - reputation.count;
            return reputation.Changes.Where(item => item.Key.Year.IsBetween(begin, reputation.year, true)).Sum(item => (int)(item.Value * 100)) / 100.0;
        }

        public static implicit operator int(DisplayReputation reputation)
        {
            var begin = reputation.year - reputation.count;
            return reputation.Changes.Where(item => item.Key.Year.IsBetween(begin, reputation.year, true)).Sum(item => (int)(item.Value * 100)) / 100;
        }

        public double ToDouble() =>
            (double)this;

        public int ToInt32() =>
            (int)this;

        public override string ToString() =>
            Convert.ToDouble((int)this).ToString(CultureInfo.InvariantCulture);
    }
}
