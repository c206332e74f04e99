/*
 * Stores the window mode as a serialized Unity FullScreenMode and exposes it as a position in a
 * fixed list of modes paired with label keys.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

namespace GameSettings.ScreenSettings
{
    public class FullScreenSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int FullScreen { get => FullScreenTypes.FindIndex(item => item.First == CurrentFullScreen); set => CurrentFullScreen = FullScreenTypes[value].First; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<FullScreenMode, string>> FullScreenTypes
            => new List<Pair<FullScreenMode, string>>
            {
                new Pair<FullScreenMode, string>(FullScreenMode.Windowed, "Windowed"),
                new Pair<FullScreenMode, string>(FullScreenMode.MaximizedWindow, "MaximizedWindow"),
                new Pair<FullScreenMode, string>(FullScreenMode.ExclusiveFullScreen, "ExclusiveFullScreen"),
                new Pair<FullScreenMode, string>(FullScreenMode.FullScreenWindow, "FullScreenWindow")
            };

        public FullScreenMode CurrentFullScreen { get; set; }
    }
}
