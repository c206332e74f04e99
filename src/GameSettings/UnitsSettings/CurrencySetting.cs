/*
 * Stores the chosen currency as a culture name and offers a fixed list pairing cultures with their
 * currency symbols.
 */
using System.Collections.Generic;
using System.Globalization;
using Helpers;

namespace GameSettings.UnitsSettings
{
    public class CurrencySetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Currency { get => CurrencyFormats.FindIndex(item => item.First.Name == CurrentCurrency); set => CurrentCurrency = CurrencyFormats[value].First.Name; }

        public string CurrentCurrency { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<CultureInfo, string>> CurrencyFormats
            => new List<Pair<CultureInfo, string>>
            {
                new Pair<CultureInfo, string>(new CultureInfo("fr-FR"), "€"),
                new Pair<CultureInfo, string>(new CultureInfo("en-US"), "$"),
                new Pair<CultureInfo, string>(new CultureInfo("ru-RU"), "₽"),
                new Pair<CultureInfo, string>(new CultureInfo("en-GB"), "£")
            };
    }
}
