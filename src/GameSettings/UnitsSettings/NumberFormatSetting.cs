/*
 * Stores a number format as a culture name and exposes it as a position in a list pairing each
 * culture with a sample of its grouping and decimal marks.
 */
using System.Collections.Generic;
using Helpers;

namespace GameSettings.UnitsSettings
{
    public class NumberFormatSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int NumberFormat { get => NumberFormatTypes.FindIndex(item => item.First == CurrentNumberFormat); set => CurrentNumberFormat = NumberFormatTypes[value].First; }

        public string CurrentNumberFormat { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<string, string>> NumberFormatTypes
            => new List<Pair<string, string>>
            {
                new Pair<string, string>("en-US", "1,234.5"),
                new Pair<string, string>("de-DE", "1.234,5")
            };
    }
}
