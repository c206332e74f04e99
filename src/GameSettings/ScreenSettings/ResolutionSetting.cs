/*
 * Describes a width-by-height display size and keeps the chosen screen and UI sizes, exposing each
 * as a position in the list of supported sizes. Resolutions takes Screen.resolutions, drops any
 * narrower than 1280 or shorter than 768, and merges entries that differ only in refresh rate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameSettings.ScreenSettings
{
    public class DisplayResolution
    {
        public int Width;
        public int Height;

        public override string ToString() => $"{Width}x{Height}";
    }

    public class DisplayResolutionComparer : IEqualityComparer<DisplayResolution>
    {
        /// <summary>
        /// Tolerates null: two nulls compare equal, and a null against a value compares unequal.
        /// </summary>
        public bool Equals(DisplayResolution one, DisplayResolution two) => one?.Width == two?.Width && one?.Height == two?.Height;

        /// <summary>
        /// base.GetHashCode() hashes the comparer, not the item, so every item gets the same code
        /// and the HashSet decides duplicates by Equals alone.
        /// </summary>
        public int GetHashCode(DisplayResolution item) => base.GetHashCode();
    }

    public class ResolutionSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public static DisplayResolution RecommendedUIResolution => new DisplayResolution { Width = 1366, Height = 768 };

        [Newtonsoft.Json.JsonIgnore]
        private static int MinWidth => 1280;

        [Newtonsoft.Json.JsonIgnore]
        private static int MinHeight => 768;

        [Newtonsoft.Json.JsonIgnore]
        public int ScreenResolution
        {
            get
            {
                // Matches by the "WxH" text, so equal dimensions match; when absent, the last
                // entry's index is reported, or -1 if the list is empty.
                var value = Resolutions.FindIndex(item => $"{item}" == $"{CurrentScreenResolution}");
                if (value >= 0)
                    return value;
                else
                    return Resolutions.Count - 1;
            }
            // Negative positions select the last entry.
            set => CurrentScreenResolution = value < 0 ? Resolutions.Last() : Resolutions[value];
        }

        [Newtonsoft.Json.JsonIgnore]
        public int UiResolution
        {
            get
            {
                var value = Resolutions.FindIndex(item => $"{item}" == $"{CurrentUiResolution}");
                if (value >= 0)
                    return value;
                else
                    return Resolutions.Count - 1;
            }
            // Takes only valid positions; negative or out-of-range values throw.
            set => CurrentUiResolution = Resolutions[value];
        }

        [Newtonsoft.Json.JsonIgnore]
        public static List<DisplayResolution> Resolutions => new HashSet<DisplayResolution>(Screen.resolutions.Where(item => item.width >= MinWidth && item.height >= MinHeight).Select(item => new DisplayResolution { Width = item.width, Height = item.height }), new DisplayResolutionComparer()).ToList();

        public DisplayResolution CurrentScreenResolution { get; set; }

        public DisplayResolution CurrentUiResolution { get; set; }
    }
}
