/*
 * Extension helpers grouped by the type they extend: JSON copying, number clamping and
 * randomising, week numbers, text templates, reflection-based ids and properties, standings order,
 * texture clearing and transform search. Serializing, deserializing and cloning all pass the same
 * settings, so type names written by one are read back by the others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Models.Person.Driver;
using Models.Team;
using Newtonsoft.Json;
using UnityEngine;

namespace ExtUI
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Auto writes $type only where the runtime type differs from the declared one, so derived
        /// objects survive a round trip. Replace overwrites collections that constructors filled
        /// instead of adding to them.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string SerializeObject(this object o) => JsonConvert.SerializeObject(o, Settings);

        public static T DeserializeObject<T>(this string s) => JsonConvert.DeserializeObject<T>(s, Settings);

        /// <summary>
        /// Deserializes into the runtime type rather than T, so a derived object stays derived;
        /// null is returned as is.
        /// </summary>
        public static T Clone<T>(this T o) =>
            o == null ? o : (T)JsonConvert.DeserializeObject(o.SerializeObject(), o.GetType(), Settings);
    }

    public static class NumExtensions
    {
        public static bool IsBetween(this int value, int start, int end, bool inclusive = true) =>
            inclusive ? value >= start && value <= end : value > start && value < end;

        public static int MinMax(this int value, int min, int max) => Mathf.Clamp(value, min, max);

        /// <summary>
        /// 37.0 with step 5 gives 7.4, which rounds to 7, so the result is 35. Math.Round rounds
        /// halves to even, so 12.5 with step 5 gives 2.5, then 2, then 10.
        /// </summary>
        public static int ToRound(this double value, int step) => Convert.ToInt32(Math.Round(value / step)) * step;

        public static double ToDouble(this int value) => value;

        /// <summary>
        /// The factor runs from 0.75 to 1.25 in whole percents, since Next excludes 26. For
        /// example, 100 with a draw of -25 gives 75 before clamping.
        /// </summary>
        public static int ToRandom25(this int value, int min, int max) =>
            Convert.ToInt32(value * (1 + App.runtime.Rnd.Next(-25, 26) / 100.0)).MinMax(min, max);
    }

    public static class DateExtensions
    {
        /// <summary>
        /// Week one holds January 1 and weeks start on Monday, so late December can be week 53 or
        /// 54; the result is capped at Date.WeekCount.
        /// </summary>
        public static int GetWeekOfYear(this DateTime date) =>
            Math.Min(Date.WeekCount, CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday));

        public static DateTime Birthday(this DateTime start, int age) => start.AddYears(-age);
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Placeholder names that are not in the dictionary stay as written: "{Id} of {N}" with
        /// only Id = 7 gives "7 of {N}".
        /// </summary>
        public static string Format(this string template, Dictionary<string, object> values) =>
            Regex.Replace(template, @"\{(\w+)\}", match => values.TryGetValue(match.Groups[1].Value, out var value) ? $"{value}" : match.Value);

        public static string LineBreaks(this string value) => value?.Replace("\\n", "\n");
    }

    public static class ObjectExtensions
    {
        public static int AddWithAutoId<T>(this List<T> list, T item)
        {
            int id = list.GetId();
            typeof(T).GetProperty("Id").SetValue(item, id);
            list.Add(item);
            return id;
        }

        public static int GetId<T>(this List<T> list)
        {
            PropertyInfo property = typeof(T).GetProperty("Id");
            // The next id is the largest existing Id plus one. For an empty list, DefaultIfEmpty
            // supplies 0, so the first id is 1.
            return list.Select(element => (int)property.GetValue(element)).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>
        /// An unknown or non-public property name yields null here, and the matching SetValue then
        /// does nothing.
        /// </summary>
        public static object GetValue(this object o, string property) =>
            o.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance)?.GetValue(o);

        public static void SetValue(this object o, string property, object value) =>
            o.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance)?.SetValue(o, value);
    }

    public static class StandingsExtensions
    {
        public static List<DisplayDriverChampionship> Order(this List<DisplayDriverChampionship> list) =>
            list.OrderByDescending(item => item.PlacePointsOld).ToList();

        public static List<DisplayTeamChampionship> Order(this List<DisplayTeamChampionship> list) =>
            list.OrderByDescending(item => item.Points.Values.Sum()).ToList();
    }

    public static class TextureExtensions
    {
        public static Texture2D Transparent(this Texture2D texture)
        {
            texture.SetPixels(new Color[texture.width * texture.height]);
            texture.Apply();
            return texture;
        }
    }

    public static class TransformExtensions
    {
        public static T FindComponentByName<T>(this Transform transform, string regex) where T : Component =>
            transform.FindComponentsByName<T>(regex).FirstOrDefault();

        /// <summary>
        /// Checks each child's own component, then its descendants' matches. The ^ and $ make the
        /// pattern match whole names only, and the starting transform itself is never checked.
        /// </summary>
        public static List<T> FindComponentsByName<T>(this Transform transform, string regex) where T : Component =>
            transform.Cast<Transform>()
                .SelectMany(child => new[] { child.GetComponent<T>() }.Concat(child.FindComponentsByName<T>(regex)))
                .Where(item => item != null && Regex.IsMatch(item.name, $"^{regex}$")).Distinct().ToList();

        public static void TrySetActive(this Transform transform, bool active)
        {
            if (transform != null) transform.gameObject.SetActive(active);
        }

        public static T AddComponent<T>(this Component component) where T : Component => component.gameObject.AddComponent<T>();
    }
}
