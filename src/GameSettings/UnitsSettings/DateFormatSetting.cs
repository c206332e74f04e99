/*
 * Describes a date layout as {Name} placeholders joined by a separator, with a .NET format string
 * for each name, and keeps one of four preset layouts as the chosen date format. ToString renders
 * the layout alone; Format can drop or override parts and appends the time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GameSettings.UnitsSettings
{
    public class FormatSettings
    {
        /// <summary>
        /// Captures the word inside each pair of braces, such as Day from {Day}.
        /// </summary>
        private static readonly Regex Regex = new Regex("\\{(\\w+)\\}", RegexOptions.Compiled);

        public string Separator { get; set; }
        public string FormatPattern { get; set; }

        public Dictionary<string, string> ElementFormats { get; set; } = new Dictionary<string, string>
        {
            {"Day", "dd"},
            {"Month", "MM"},
            {"Year", "yyyy"},
            {"Time", "HH:mm"}
        };

        /// <summary>
        /// "." with {Day}{Month}{Year} gives "dd.MM.yyyy"; a placeholder missing from
        /// ElementFormats throws KeyNotFoundException.
        /// </summary>
        public override string ToString() => string.Join(Separator, Regex.Matches(FormatPattern).Cast<Match>().Select(item => item.Groups[1].Value).Select(item => ElementFormats[item]));

        public string Format(List<string> exclude, Dictionary<string, string> format)
        {
            // Excluded names are skipped and names in format override ElementFormats: exclude
            // ["Year"] and format {Month: "MMM"} with "/" give "dd/MMM".
            var value = string.Join(Separator, Regex.Matches(FormatPattern).Cast<Match>().Select(item => item.Groups[1].Value).Where(item => exclude is null || !exclude.Contains(item)).Select(item => format != null && format.ContainsKey(item) ? format[item] : ElementFormats[item]));
            // Time is appended after a space unless excluded, though no preset pattern contains
            // {Time}; the example above becomes "dd/MMM HH:mm".
            if (exclude is null || !exclude.Contains("Time"))
                value += $" {ElementFormats["Time"]}";
            return value;
        }
    }

    public class DateFormatSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int DateFormat { get => DateFormatTypes.FindIndex(item => $"{item}" == $"{CurrentDateFormat}"); set => CurrentDateFormat = DateFormatTypes[value]; }

        public FormatSettings CurrentDateFormat { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public static List<FormatSettings> DateFormatTypes
            => new List<FormatSettings>
            {
                new FormatSettings { Separator = ".", FormatPattern = "{Day}{Month}{Year}" },
                new FormatSettings { Separator = "/", FormatPattern = "{Day}{Month}{Year}" },
                new FormatSettings { Separator = ".", FormatPattern = "{Month}{Day}{Year}" },
                new FormatSettings { Separator = "/", FormatPattern = "{Month}{Day}{Year}" }
            };
    }
}
