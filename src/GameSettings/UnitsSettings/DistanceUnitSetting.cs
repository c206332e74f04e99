/*
 * Stores the distance unit as its code string and exposes it as a position in a two-entry list of
 * code and label.
 */
using System.Collections.Generic;
using Helpers;

namespace GameSettings.UnitsSettings
{
    public class DistanceUnitSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int DistanceUnit { get => DistanceUnitTypes.FindIndex(item => item.First == CurrentDistanceUnit); set => CurrentDistanceUnit = DistanceUnitTypes[value].First; }

        public string CurrentDistanceUnit { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<string, string>> DistanceUnitTypes
            => new List<Pair<string, string>>
            {
                new Pair<string, string>("km", "km"),
                new Pair<string, string>("m", "m")
            };
    }
}
