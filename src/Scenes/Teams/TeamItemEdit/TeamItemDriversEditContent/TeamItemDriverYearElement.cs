/*
 * Shows one year of a team's lineup as a year label and three indicators for first, second and
 * reserve driver. The constructor builds a DisplayTeam from the team id and that year. Update then
 * groups that team's driver contracts by role and colours each indicator green or red. For a role
 * with a single contract, it also checks that driver against every contract in App.memory. Update
 * is public so it can be rerun after contracts change.
 */
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Person.Driver;
using Models.Team;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemDriversEditContent
{
    public class TeamItemDriverYearElement
    {
        private VisualTreeAsset templatePrefab;
        
        private static Memory Memory => App.memory;
        private static string Template => "Teams/line-teams-drivers-year-block";

        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        
        private VisualElement Panel { get; set; }

        private Label YearLabel { get; set; }
        
        private DisplayTeam Team { get; set; }

        public TeamItemDriverYearElement(VisualElement root, VisualElement container, int year, DisplayTeam team)
        {
            Panel = TemplatePrefab.CloneTree();

            YearLabel = Panel.Q<Label>("line-teams-pilots-block-value");
            YearLabel.text = string.Format("{0}", year);
            
            // Built from the team id and this year; Team.Year is the year CheckContract tests
            // other contracts against.
            Team = new(team.Id, year);
            
            Update();
            
            container.Add(Panel);
        }

        public void Update()
        {
            var groups = Team.DriversContracts
                .GroupBy(item => item.DriverRole)
                .ToDictionary(item => item.Key, item => item.Select(it => it).ToList());

            Dictionary<int, DriverRole> indicators = new()
            {
                {1, DriverRole.FirstDriver},
                {2, DriverRole.SecondDriver},
                {3, DriverRole.ReserveDriver}
            };

            // Green needs exactly one contract for the role with no clash elsewhere, and for first
            // or second driver also no EqualDriver contract; red marks a role that has contracts
            // but fails this. Example: one FirstDriver plus one EqualDriver gives indicator-1 red,
            // while a sole clash-free ReserveDriver stays green. A role with no contracts gets
            // neither class.
            foreach (var (indicator, role) in indicators)
            {
                var element = Panel.Q<VisualElement>($"indicator-{indicator}");
                var flag = groups.TryGetValue(role, out var contracts);
                var result = CheckContract(contracts);
                element.EnableInClassList("filled-green",
                    flag && result && (role == DriverRole.ReserveDriver || !groups.ContainsKey(DriverRole.EqualDriver)));
                element.EnableInClassList("filled-red",
                    flag && (!result || role != DriverRole.ReserveDriver && groups.ContainsKey(DriverRole.EqualDriver)));
            }
        }

        private bool CheckContract(List<DisplayDriverContract> contracts)
        {
            // A role absent from the groups arrives here as null; treated as an empty list, it
            // fails the count check.
            contracts ??= new();
            
            if (contracts.Count != 1)
            {
                return false;
            }

            var contract = contracts.First();

            // Returns false when the same driver also holds a contract with a different team whose
            // span, per IsBetween, includes Team.Year.
            return !Memory.DriverContracts
                .Any(item => item.DriverId == contract.Driver.Id && item.TeamId != contract.Team.Id 
                          && Team.Year.IsBetween(item.YearStart, item.YearEnd, true));
        }
    }
}
