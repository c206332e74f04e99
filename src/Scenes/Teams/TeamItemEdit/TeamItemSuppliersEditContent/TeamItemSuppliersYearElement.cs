/*
 * Shows one year's supplier coverage for a team as six indicator cells. Each cell turns green when
 * the team has exactly one contract of that kind covering the year, red when it has more than one,
 * and stays uncolored when it has none. Update counts straight from Memory, and the owner calls it
 * after each contract change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Team;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent
{
    public class TeamItemSuppliersYearElement
    {
        private static Memory Memory => App.memory;

        // Template
        private static string Template => "Teams/line-teams-suppliers-year-block";

        /// <summary>
        /// Loaded on first use through TemplatePrefab, then reused.
        /// </summary>
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));


        // Properties

        private VisualElement Panel { get; set; }
        private Label YearLabel { get; set; }
        private DisplayTeam Team { get; set; }

        public TeamItemSuppliersYearElement(VisualElement root, VisualElement container, int year, DisplayTeam team)
        {
            Panel = TemplatePrefab.CloneTree();

            YearLabel = Panel.Q<Label>("line-teams-suppliers-block-value");
            YearLabel.text = $"{year}";

            // A DisplayTeam for the same id but bound to this row's year, so Team.Year is the year
            // being checked.
            Team = new DisplayTeam(team.Id, year);
            // Run once here so the cells are colored before the panel is shown.
            Update();

            container.Add(Panel);
        }

        public void Update()
        {
            // The first number selects the indicator-N cell. Brakes, though third in this list,
            // fills indicator-6, and Suspension fills indicator-4. A contract counts when its team
            // matches and IsBetween accepts the year against YearStart and YearEnd. The Active
            // flag is not checked.
            List<Tuple<int, string, int>> supplierCounts = new List<Tuple<int, string, int>>
            {
                new (1, $"{SupplierType.Engine}",
                    Memory.EngineContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
                new (2, $"{SupplierType.Tyre}",
                    Memory.TyreContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
                new (6, $"{SupplierType.Brakes}",
                    Memory.BrakesContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
                new (3, $"{SupplierType.Hydraulics}",
                    Memory.HydraulicsContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
                new (5, $"{SupplierType.Gearbox}",
                    Memory.GearboxContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
                new (4, $"{SupplierType.Suspension}",
                    Memory.SuspensionContracts.Count(item => item.TeamId == Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd))),
            };



            foreach (var (index, _, elementContractCount) in supplierCounts)
            {
                var indicator = Panel.Q<VisualElement>($"indicator-{index}");

                // Both classes are set on every call, so a stale color clears. A count of 0 leaves
                // both off, 1 sets green only, and 2 sets red only.
                indicator.EnableInClassList("filled-green", elementContractCount == 1);
                indicator.EnableInClassList("filled-red", elementContractCount > 1);
            }
        }



    }
}
