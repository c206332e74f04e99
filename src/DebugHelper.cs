/*
 * Debug output helpers that write to the Unity log, mostly only inside the editor. There are plain
 * and indented-JSON dumps and a stopwatch timer for a delegate. Two builders add ranked reputation
 * labels for teams and drivers from App.memory to a ScrollView.
 */
using Models.Person.Driver;
using Models.Team;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using Application = UnityEngine.Application;
using Debug = UnityEngine.Debug;

internal static class DebugHelper
{
    /// <summary>
    /// Logs only when running in the editor, unless force is true.
    /// </summary>
    public static void Dumper(object o, bool force = false)
    {
        if (force || Application.isEditor)
        {
            Debug.Log(o);
        }
    }

    /// <summary>
    /// Indented JSON shows nested objects in full, not just their ToString text.
    /// </summary>
    public static void DumperTree(object o)
    {
        if (Application.isEditor)
        {
            Debug.Log(JsonConvert.SerializeObject(o, Formatting.Indented));
        }
    }

    /// <summary>
    /// Sorts teams by the sum of their reputation change values, highest first, and adds one
    /// numbered label for each team. The guard checks Teams, while the listed teams come from
    /// AllTeams.
    /// </summary>
    internal static void ShowTeamReputations(VisualElement ve)
    {
        if(App.memory.Teams.Count() > 0)
        {
            // Labels are added after whatever the ScrollView already holds. Nothing is cleared
            // first.
            var scroll = ve.Q<ScrollView>();

            var i = 1;

            foreach (var team in App.memory.AllTeams.OrderByDescending(x => x.Reputation.Changes.Sum(item => item.Value)))
            {
                var l = new Label();

                l.style.fontSize = 12;
                l.style.marginBottom = 0;
                l.style.marginLeft = 25;
                l.style.marginTop = 0;
                l.style.marginRight = 0;
                l.style.paddingBottom = 0;
                l.style.paddingLeft = 0;
                l.style.paddingTop = 0;
                l.style.paddingRight = 0;

                // For example, if the third-ranked team has changes 5 and -2, the label reads "3.
                // Name...........3".
                l.text = i + ". " + new DisplayTeam(team.Id).Name + "..........." + team.Reputation.Changes.Sum(item => item.Value);

                scroll.Add(l);

                i++;
            }
        }
    }

    /// <summary>
    /// Ranks drivers in the same way as teams. It is guarded by the team count, not the driver
    /// count.
    /// </summary>
    internal static void ShowDriversReputation(VisualElement ve)
    {
        if (App.memory.Teams.Count() > 0)
        {
            var scroll = ve.Q<ScrollView>();

            var i = 1;

            foreach (var driver in App.memory.Drivers.OrderByDescending(x => x.Reputation.Changes.Sum(item => item.Value)))
            {
                var l = new Label();

                l.style.fontSize = 12;
                l.style.marginBottom = 0;
                l.style.marginLeft = 25;
                l.style.marginTop = 0;
                l.style.marginRight = 0;
                l.style.paddingBottom = 0;
                l.style.paddingLeft = 0;
                l.style.paddingTop = 0;
                l.style.paddingRight = 0;

                l.text = i + ". " + driver.Name + "..........." + driver.Reputation.Changes.Sum(item => item.Value);

                scroll.Add(l);

                i++;
            }
        }
    }

    /// <summary>
    /// Runs the action once and logs its duration in seconds through Dumper, so the result appears
    /// only in the editor. If no name is given, the label falls back to the type that declares the
    /// delegate's method.
    /// </summary>
    public static void ExecutionTime(Action action, string name = null)
    {
        var frequency = Stopwatch.Frequency;

        var stopWatch = new Stopwatch();
        stopWatch.Start();

        action();

        stopWatch.Stop();
        // The cast to double avoids integer division. For example, 2,000,000 ticks at a Frequency
        // of 10,000,000 gives 0.2 seconds.
        var time = (double)stopWatch.ElapsedTicks / frequency;
        Dumper($"{name ?? action.Method.DeclaringType?.Name}: {time}");
    }
}
