/*
 * Renders one ExternalDriverStat as a table line. It clones the line template, writes the stat's
 * eighteen text fields in order into the line's labels and appends the line to the container.
 */
using Models.Person.Driver;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemStatsEditContent
{
    public class DriverItemExternalStatEditElement
    {
        private static string Template => "Drivers/line-external-driver-statistics";

        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        public DriverItemExternalStatEditElement(VisualElement container, ExternalDriverStat stat)
        {
            var panel = TemplatePrefab.CloneTree();
            // This order must match the template's columns: values[0] goes to value-1 and
            // values[17] goes to value-18.
            var values = new[]
            {
                stat.Year, stat.Team, stat.Championship, stat.FreePracticeAppearances, stat.RaceEntries, stat.RaceStarts, stat.Wins,
                stat.Podiums, stat.PolePositions, stat.FastestLaps, stat.FrontRowStarts, stat.DidNotFinish, stat.ReachedQ3,
                stat.BestStart, stat.BestResult, stat.PointsFinishes, stat.Points, stat.WorldChampionship
            };
            for (var i = 0; i < values.Length; i++)
                panel.Q<Label>($"line-external-driver-statistics-value-{i + 1}").text = values[i];
            container.Add(panel);
        }
    }
}
