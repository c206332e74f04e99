/*
 * Reads hair colors from the HairColors file: GetColor maps a color id to its parsed HTML color,
 * and RandColor picks a color id weighted by each color's chance for a race.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Helpers.FaceHairHelper
{
    public static class HairColorHelper
    {
        private static IEnumerable<XElement> Colors => LoadFilesHelper.LoadFile("HairColors").Root?.Elements() ?? Enumerable.Empty<XElement>();

        public static Color GetColor(int colorId)
        {
            var value = Colors.FirstOrDefault(item => (int?)item.Attribute("Id") == colorId)?.Attribute("Value")?.Value;
            // No entry, no value or unparsable text yields the default, all-zero Color.
            return value != null && ColorUtility.TryParseHtmlString(value, out var color) ? color : default;
        }

        /// <summary>
        /// A color with no child for the race gets chance 0; each color needs its own Id attribute
        /// for ToDictionary.
        /// </summary>
        public static int RandColor(int raceId) =>
            GetKeyByChance(Colors.ToDictionary(item => (int)item.Attribute("Id"),
                item => (int?)item.Elements().FirstOrDefault(race => (int?)race.Attribute("Id") == raceId)?.Attribute("Chance") ?? 0));

        public static int GetKeyByChance(Dictionary<int, int> idToChance)
        {
            var total = idToChance.Values.Sum();
            // A zero or negative total returns the first key, or 0 when there are none.
            if (total <= 0) return idToChance.Keys.FirstOrDefault();
            var value = App.runtime.Rnd.Next(0, total);
            // Subtracts weights in order: with {1: 30, 2: 70}, a roll of 45 passes key 1, leaving
            // 15, and lands on key 2.
            foreach (var pair in idToChance)
            {
                if (value < pair.Value) return pair.Key;
                value -= pair.Value;
            }

            return idToChance.Keys.Last();
        }
    }
}
