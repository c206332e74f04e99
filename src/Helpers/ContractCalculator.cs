/*
 * Derives a weekly sponsorship range from configured values and supplies fixed limit constants.
 */
using Models;
using Models.Person.Driver;
using System;

namespace Helpers
{
    public static class ContractCalculator
    {
        public static Tuple<int, int> DriverSponsorshipCalculate(DisplayDriver driver)
        {
            var ListValues = App.memory.Conditions["Sponsor"]["Search"][ConditionType.Values];
            // With MaxSponsorship 1000 and MaxLevel 10, min is 1000 × 0.3 = 300 and max is 4000 ×
            // 0.45 = 1800, before the integer division by WeekCount.
            int minI = Convert.ToInt32(1 * (double)ListValues["MaxSponsorship"] * (1 - (7d) / App.runtime.MaxLevel));
            int maxI = Convert.ToInt32(4 * (double)ListValues["MaxSponsorship"] * (1 - (5.5) / App.runtime.MaxLevel));
            return new Tuple<int, int>(minI/Date.WeekCount, maxI/Date.WeekCount);
        }

        public static Tuple<int, int, int, int> MinMaxLimits()
        {
            return new Tuple<int, int, int, int>(100, 5000000, 100, 5000);
        }
    }
}
