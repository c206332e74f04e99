/*
 * Stores the temperature scale as an enum and maps it through a fixed list to its display symbol.
 */
using System.Collections.Generic;
using Helpers;

namespace GameSettings.UnitsSettings
{
    public class TemperatureSetting
    {
        public enum TemperatureType { Celsius, Fahrenheit }

        [Newtonsoft.Json.JsonIgnore]
        public int Temperature { get => TemperatureTypes.FindIndex(item => item.First == CurrentTemperature); set => CurrentTemperature = TemperatureTypes[value].First; }

        public TemperatureType CurrentTemperature { get; set; }

        /// <summary>
        /// Looks up the list position first, so Fahrenheit gives index 1 and prints "°F".
        /// </summary>
        public override string ToString() => TemperatureTypes[Temperature].Second;

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<TemperatureType, string>> TemperatureTypes
            => new List<Pair<TemperatureType, string>>
            {
                new Pair<TemperatureType, string>(TemperatureType.Celsius, "°C"),
                new Pair<TemperatureType, string>(TemperatureType.Fahrenheit, "°F")
            };
    }
}
