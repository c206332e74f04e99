/*
 * Stores the language as its code; Language converts that to and from a position in Languages,
 * which lists only English.
 */
using System.Collections.Generic;
using Helpers;

namespace GameSettings.CommonSettings
{
    public class LanguageSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Language { get => Languages.FindIndex(item => item.First == CurrentLanguage); set => CurrentLanguage = Languages[value].First; }

        public string CurrentLanguage { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<Pair<string, string>> Languages
            => new List<Pair<string, string>>
            {
                new Pair<string, string>("en-EN", "English")
            };
    }
}
