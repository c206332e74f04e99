/*
 * Keeps the chosen vSync count and refresh rate as serialized ints and exposes each as a position
 * in an option list for selection. VSyncs pairs each count with a label key, and RefreshRates
 * lists the display's distinct refresh rates. Both lists are rebuilt on every access.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers;
using UnityEngine;

namespace GameSettings.ScreenSettings
{
    public class FrameRateSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int VSync
        {
            get
            {
                // A stored count not in the list reports index 0, DontSync.
                int vSync = VSyncs.FindIndex(item => item.First == CurrentVSync);
                if (vSync >= 0)
                    return vSync;
                else
                    return 0;
            }

            // The setter takes a list position; a position outside 0–4 throws
            // ArgumentOutOfRangeException.
            set => CurrentVSync = VSyncs[value].First;
        }

        [Newtonsoft.Json.JsonIgnore]
        public int RefreshRate
        {
            get
            {
                // A stored rate the current display doesn't list reports index 0, the lowest rate.
                int refreshRate = RefreshRates.FindIndex(item => item == CurrentRefreshRate);
                if (refreshRate >= 0)
                    return refreshRate;
                else
                    return 0;
            }

            set => CurrentRefreshRate = RefreshRates[value];
        }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<int, string>> VSyncs
            => new List<Pair<int, string>>
            {
                new Pair<int, string>(0, "DontSync"),
                new Pair<int, string>(1, "OneHundredPercentSync"),
                new Pair<int, string>(2, "FiftyPercentSync"),
                new Pair<int, string>(3, "ThirtyThreePercentSync"),
                new Pair<int, string>(4, "TwentyFivePercentSync")
            };

        [Newtonsoft.Json.JsonIgnore]
        public static List<int> RefreshRates => Screen.resolutions.Select(item => item.refreshRate).OrderBy(item => item).Distinct().ToList();

        public int CurrentVSync { get; set; }

        public int CurrentRefreshRate { get; set; }
    }
}
