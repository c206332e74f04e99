/*
 * Builds the sponsors tab of the team editor by cloning the tab template and filling one line
 * block per sponsor place with the team's contracts for that place. It also writes the place names
 * into the indicator heading and shows indicator panels for two consecutive years. Adding a
 * contract opens a supplier popup and then a contract details popup. Saving the details stores the
 * contracts in Memory, rebuilds every line and refreshes all year indicators, which the blocks can
 * also trigger through their Update event.
 */
using ExtUI;
using Models;
using Models.Person.Staff;
using Models.Sponsor;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent;
using Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemSponsorsEdit : TeamItemBaseEdit
    {
        private static string Template => $"Teams/tab-teams-sponsors";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        private static Memory Memory => App.memory;

        private static ConditionValues ContractCondition => Memory.Conditions["Contract"]["Staff"];

        private DisplayTeam Team { get; set; }

        private List<TeamItemSponsorYearElement> Indicators { get; set; }


        public TeamItemSponsorsEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;
            Panel = TemplatePrefab.CloneTree();

            var content = Panel.Q<VisualElement>("tab-teams-sponsors__lines");
            UpdateSponsorContracts(root, content);

            // Labels are matched to sponsor places by position, so the heading needs at least as
            // many Label children as Memory.SponsorPlaces has entries.
            var labels = Panel.Q<VisualElement>("tab-teams-sponsors__indicators-heading").Query<Label>().ToList();
            foreach (var (i, item) in Memory.SponsorPlaces.Select((item, index) => (index, item)))
            {
                labels[i].text = item.Name;
            }

            var indicatorContainer = Panel.Q<VisualElement>("tab-teams-sponsors__indicators-content");

            indicatorContainer.Clear();

            // Starts at Memory.ReferenceYear and covers two years, so a reference year of Y gives
            // panels for Y and Y+1.
            Indicators = Enumerable.Range(Memory.ReferenceYear, 2).Select(year => new TeamItemSponsorYearElement(root, indicatorContainer, year, team)).ToList();

            container.Add(Panel);
        }

        private void UpdateSponsorContracts(VisualElement root, VisualElement container)
        {
            // Clearing first lets this method run again after a save and rebuild every line from
            // scratch, dropping the old blocks and their button callbacks.
            container.Clear();
            foreach (var sponsorPlace in Memory.SponsorPlaces)
            {
                // Each block receives only the team's contracts whose place Id matches this place.
                var lineElement = new TeamItemSponsorBlockElement(root, container, sponsorPlace, Team.SponsorContracts.Where(item => item.Place.Id == sponsorPlace.Id).ToList());
                var AddButton = lineElement.Panel.Q<Button>("AddButton");
                lineElement.Update += UpdateIndicators;
                AddButton.RegisterCallback<ClickEvent>(_ =>
                {
                    var popup = new TeamItemSponsorPopup(root, Panel.Q<VisualElement>("popup-window__suppliers"), Team);
                    popup.SaveButtonClicked += value =>
                    {
                        var contractDetailsPopup = new TeamItemContractDetailsPopup(root, Panel.Q<VisualElement>("popup-window__contract-details"), Team, value);
                        contractDetailsPopup.SaveButtonClicked += () =>
                        {
                            // The details popup can yield several contracts, and each one gets its
                            // Id from AddWithAutoId.
                            foreach (var item in contractDetailsPopup.Contracts())
                            {
                                Memory.SponsorContracts.AddWithAutoId(item);
                            }
                            UpdateSponsorContracts(root, container);
                            UpdateIndicators();
                        };
                        // Cancelling the details step goes back to the supplier popup instead of
                        // ending the chain.
                        contractDetailsPopup.CancelButtonClicked += popup.Show;
                        contractDetailsPopup.Show();
                    };
                    popup.Show();
                });
            }
        }

        private void UpdateIndicators()
        {
            foreach (var item in Indicators)
            {
                item.Update();
            }
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void SetActiveEvent()
        {
        }

        public override void Save()
        {
        }
    }
}
