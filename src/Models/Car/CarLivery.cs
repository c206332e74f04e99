/*
 * Describes a livery and finds which runtime paint colours have a mask texture for that livery on
 * a given car.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Models.Car
{
    public class CarLivery
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public Sprite Icon { get; set; }

        /// <summary>
        /// The query is deferred, so textures are loaded again each time the result is enumerated;
        /// each kept tuple becomes a pair keyed by Item3 with Item1 as its value.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetColors(int carId) => CarModel.CarRuntime.ColorNames
            .Where(item =>
            {
                // Entries whose Item2 has no digits are dropped.
                var match = Regex.Match(item.Item2, @"\d+");

                if (!match.Success) return false;

                string path = $"L{Id}Car{carId}";
                // For example, livery 2, car 5 and the digits "3" in Item2 load
                // Liveries/Livery-2/L2Car5/L2Car5-color3-Mask under CarsPath, and the entry is
                // kept only if that texture exists.
                var texture = Resources.Load<Texture>($"{App.runtime.CarsPath}/Liveries/Livery-{Id}/{path}/{path}-color{match.Value}-Mask");
                return texture != null;
            })
            .Select(item => new KeyValuePair<string, string>(item.Item3, item.Item1));
    }
}
