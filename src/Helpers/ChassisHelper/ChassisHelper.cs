/*
 * Derives chassis setup values and rates them. Each efficiency type in Ideals has an ideal length,
 * angle and clearance on a 0 to 100 scale; GenerateValues scatters values around a preferred
 * type's ideal, GetEffectivityByName rates a setup by its root mean square distance from one
 * type's ideal, CreateChassisParameters rates it for all four types and GetGreenZone averages
 * those ratings into a width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Chassis;
using Models.Team;
using UIScripts.Screens.V2.Car.Efficiency;

namespace Helpers.ChassisHelper
{
    public static class ChassisHelper
    {
        private static readonly Dictionary<EfficiencyItemType, (double length, double angle, double clearance)> Ideals = new()
        {
            { EfficiencyItemType.SlowCorners, (20, 50, 50) },
            { EfficiencyItemType.FastCorners, (80, 30, 30) },
            { EfficiencyItemType.Downforce, (50, 90, 10) },
            { EfficiencyItemType.Straights, (70, 10, 80) },
        };

        private static readonly Pair<double, double> BaseRange = new(0, 100);

        public static (double length, double angle, double clearance) GenerateValues(string preference)
        {
            bool preferred = Enum.TryParse(preference, out EfficiencyItemType type) && Ideals.ContainsKey(type);
            var (length, angle, clearance) = preferred ? Ideals[type] : (50, 50, 50);
            // A preferred type stays within 10 of its ideal, so FastCorners length 80 gives 70 to
            // 90; otherwise 50 plus or minus 50 spans 0 to 100. Next excludes its upper bound,
            // hence spread + 1.
            int spread = preferred ? 10 : 50;
            double Value(double ideal) => Math.Max(0, Math.Min(100, ideal + App.runtime.Rnd.Next(-spread, spread + 1)));
            return (Value(length), Value(angle), Value(clearance));
        }

        /// <summary>
        /// ChassisFastCorners becomes FastCorners; a preference that names no Ideals entry falls
        /// back to the wide spread around 50.
        /// </summary>
        public static (double length, double angle, double clearance) GetValues(int teamId) =>
            GenerateValues($"{new DisplayTeam(teamId).DevelopmentMachinePreferences}".Replace("Chassis", ""));

        /// <summary>
        /// Convert.ToInt32 rounds to nearest, halves to even, before rating against the full 0 to
        /// 100 ranges at two decimals.
        /// </summary>
        public static List<ChassisParameter> CreateChassisParameters(double length, double angle, double clearance) =>
            Ideals.Keys.Select(type => new ChassisParameter
            {
                LangCode = $"{type}",
                Value = GetEffectivityByName($"{type}", Convert.ToInt32(length), Convert.ToInt32(angle), Convert.ToInt32(clearance), BaseRange, BaseRange, BaseRange, 100),
                LastChange = 0
            }).ToList();

        public static double GetEffectivityByName(string langCode, int length, int angle, int clearance,
            Pair<double, double> lengthRange, Pair<double, double> angleRange, Pair<double, double> clearanceRange, int precision)
        {
            // langCode must name a type in Ideals; otherwise Parse or the lookup throws.
            var ideal = Ideals[(EfficiencyItemType)Enum.Parse(typeof(EfficiencyItemType), langCode)];
            // The value's fraction of its range, less the ideal as a fraction.
            double Distance(int value, Pair<double, double> range, double idealValue) =>
                (value - range.First) / (range.Second - range.First) - idealValue / 100;
            double distance = Math.Sqrt((Math.Pow(Distance(length, lengthRange, ideal.length), 2) +
                                         Math.Pow(Distance(angle, angleRange, ideal.angle), 2) +
                                         Math.Pow(Distance(clearance, clearanceRange, ideal.clearance), 2)) / 3);
            // For SlowCorners (20, 50, 50) and length 30 on 0..100, distances 0.1, 0 and 0 give
            // sqrt(0.01/3) ≈ 0.058, so 0.942, rounded at precision 100 to 0.94; a rating never
            // drops below 0.
            return Math.Round(Math.Max(0, 1 - distance) * precision) / precision;
        }

        /// <summary>
        /// Average rating times maxWidth, rounded: an average of 0.71 with 200 gives 142. An empty
        /// list throws.
        /// </summary>
        public static int GetGreenZone(List<ChassisParameter> parameters, int maxWidth) =>
            Convert.ToInt32(parameters.Average(item => item.Value) * maxWidth);
    }
}
