/*
 * Renders one sponsor place as a block with a heading and one row per given contract, and adds it
 * to the container. Removing a row deletes that contract from Memory.SponsorContracts, takes the
 * row out of the UI and raises Update, so the owner can refresh anything that depends on the
 * contract list.
 */
using System;
using System.Collections.Generic;
using Helpers;
using UnityEngine.UIElements;
using Models.Sponsor;

namespace Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent
{
    public class TeamItemSponsorBlockElement
    {
        private static string Template => "Teams/tab-teams-sponsors-block";
        private VisualTreeAsset templatePrefab;
        
        /// <summary>
        /// The template is loaded from Resources on the first access and cached for this instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));

        private static Memory Memory => App.memory;

        public VisualElement Panel { get; set; }

        private Label TitleElement { get; set; }

        public Action Update { get; set; }

        /// <summary>
        /// The root parameter is only passed on to each row.
        /// </summary>
        public TeamItemSponsorBlockElement(VisualElement root, VisualElement container, SponsorPlace sponsorPlace, List<DisplaySponsorContract> contracts)
        {
            Panel = TemplatePrefab.CloneTree();

            TitleElement = Panel.Q<Label>("tab-teams-sponsor-block-heading");
            TitleElement.text = sponsorPlace.Name;
            
            var content = Panel.Q<VisualElement>("tab-teams-sponsor-block-content");
            content.Clear();
            
            foreach (var contract in contracts)
            {
                var element = new TeamItemSponsorElement(root, content, contract);
                element.RemoveClick += () =>
                {                
                    // Removal is by contract id, so every stored contract with that id is dropped,
                    // not just the one this row shows.
                    Memory.SponsorContracts.RemoveAll(item => item.Id == contract.Id);
                    element.Panel.RemoveFromHierarchy();
                    Update?.Invoke();
                };
            }
            
            // Translation runs after the rows are added, so it reaches their text as well.
            Helpers.LangHelper.TranslateUIToolkitText(Panel);
            
            container.Add(Panel);
        }
    }
}
