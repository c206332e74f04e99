/*
 * Renders a row for one year, with a colour indicator per sponsor place showing how many of the
 * team's contracts use that place. The constructor sets the year label, builds a DisplayTeam from
 * the team id and that year, and calls Update once. Update is public so the owner can recolour the
 * indicators after contracts change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UIElements;
using Models;
using Models.Sponsor;
using Models.Team;

namespace Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent
{
    public class TeamItemSponsorYearElement
    {
        private static Memory Memory => App.memory;
        
        private static string Template => "Teams/line-teams-sponsors-year-block";
        private VisualTreeAsset templatePrefab;
        
        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        
        private VisualElement Panel { get; set; }

        private Label YearLabel { get; set; }

        private DisplayTeam Team { get; set; }

        private List<TeamItemSponsorYearElement> Indicators { get; set; }

        public TeamItemSponsorYearElement(VisualElement root, VisualElement container, int year, DisplayTeam team)
        {
            Panel = TemplatePrefab.CloneTree();

            YearLabel = Panel.Q<Label>("line-teams-sponsors-block-value");
            YearLabel.text = $"{year}";
            
            // A new DisplayTeam is built from the id and this row's year, and Update reads its
            // contracts from it, not from the passed team object.
            Team = new DisplayTeam(team.Id, year);

            Update();
            
            container.Add(Panel);
        }
        
        /// <summary>
        /// Groups the contracts by place id. The indicator named indicator-{place id} turns green
        /// for exactly one contract and red for more than one. With none, both classes are removed.
        /// For example, two contracts on place 3 turn indicator-3 red.
        /// </summary>
        public void Update()
        {
            var values = Team.SponsorContracts
                .GroupBy(item => item.Place.Id)
                .ToDictionary(item => item.Key, item => item.ToList());

            foreach (var place in Memory.SponsorPlaces)
            {
                var element = Panel.Q<VisualElement>($"indicator-{place.Id}");
                var count = values.ContainsKey(place.Id) ? values[place.Id].Count : 0;

                element.EnableInClassList("filled-green", count == 1);
                    
                element.EnableInClassList("filled-red", count > 1);
            }
        }
    }
}
