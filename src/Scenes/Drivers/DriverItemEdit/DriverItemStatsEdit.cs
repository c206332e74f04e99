/*
 * Builds the driver statistics tab: a list of per-year stat lines for one driver, plus an Add
 * button that opens a stat popup. The constructor clones the tab template, fills the list through
 * UpdateStats and adds the tab to the container. Each new stat is stored in App.memory.DriverStats
 * as soon as its popup saves, and the list is redrawn. Validate therefore reports no errors, and
 * Save has nothing to write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Person.Driver;
using Models.Team;
using Scenes.Drivers.DriverItemEdit.DriverItemStatsEditContent;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    public class DriverItemStatsEdit : DriverItemBaseEdit
    {
        private static string Template => "Drivers/tab-driver-statistics";
        private static string LineTemplate => "Drivers/line-driver-statistics";

        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);
        private VisualTreeAsset lineTemplatePrefab;
        private VisualTreeAsset LineTemplatePrefab => lineTemplatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(LineTemplate);

        private DisplayDriver Driver { get; set; }

        public DriverItemStatsEdit(VisualElement root, VisualElement container, DisplayDriver driver)
        {
            Driver = driver;
            Panel = TemplatePrefab.CloneTree();

            var content = Panel.Q<VisualElement>("tab-driver-stats-content");
            UpdateStats(content);

            // Each click creates a new popup object over the same popup element in the tab; its
            // save handler stores the stat and redraws the list.
            Panel.Q<Button>("AddButton").RegisterCallback<ClickEvent>(_ =>
            {
                var popup = new DriverItemStatPopup(root, Panel.Q<VisualElement>("popup-window__driver-stat"), Driver);
                popup.SaveButtonClicked += stat =>
                {
                    App.memory.DriverStats.AddWithAutoId(stat);
                    UpdateStats(content);
                };
                popup.Show();
            });

            container.Add(Panel);
        }

        private void UpdateStats(VisualElement content)
        {
            // Clears first, so repeated calls don't duplicate lines.
            content.Clear();
            // Lines are listed in ascending year order.
            foreach (var stat in Driver.DriverStats.OrderBy(item => item.Year))
            {
                var line = LineTemplatePrefab.CloneTree();
                // Ten values in column order: index i goes to label value-(i+1). An unknown
                // championship or team shows as empty text, and the team name is built only when
                // its id exists in AllTeams.
                var values = new[]
                {
                    $"{stat.Year}", App.memory.Championships.FirstOrDefault(item => item.Id == stat.ChampionshipId)?.Name ?? "",
                    App.memory.AllTeams.Any(item => item.Id == stat.TeamId) ? new DisplayTeam(stat.TeamId).Name : "",
                    $"{stat.Races}", $"{stat.Poles}", $"{stat.Wins}", $"{stat.Podiums}", $"{stat.Points}", $"{stat.Position}", $"{stat.BestLaps}"
                };
                for (var i = 0; i < values.Length; i++)
                    line.Q<Label>($"line-driver-statistics-value-{i + 1}").text = values[i];
                content.Add(line);
            }
        }

        public override List<Tuple<string, BaseElement, string>> Validate() => new();

        public override void Save() {}
    }
}
