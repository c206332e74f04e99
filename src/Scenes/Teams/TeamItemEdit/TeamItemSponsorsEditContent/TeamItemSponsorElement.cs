/*
 * Renders one contract as a row showing the sponsor's name, its finance value and the contract's
 * start-to-end years, then adds the row to the given container. The row's remove button only
 * raises RemoveClick. It does not change any data itself, so deleting the contract and removing
 * the row are up to whoever subscribes.
 */
using System;
using ExtUI;
using UnityEngine.UIElements;
using Helpers;

namespace Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent
{
    public class TeamItemSponsorElement
    {
        private static string Template => "Teams/line-teams-sponsors";
        private VisualTreeAsset templatePrefab;
        
        /// <summary>
        /// The row template is loaded from Resources on the first access and cached for this
        /// instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        
        public VisualElement Panel { get; set; }

        private Label NameElement { get; set; }
        
        private Label FinancesElement { get; set; }
        
        private Label DurationElement { get; set; }
        
        private Button RemoveButton { get; set; }
        
        public Action RemoveClick { get; set; }

        /// <summary>
        /// The root parameter is not read. Callers must subscribe to RemoveClick for the remove
        /// button to have any effect.
        /// </summary>
        public TeamItemSponsorElement(VisualElement root, VisualElement container, Models.Sponsor.DisplaySponsorContract contract)
        {
            Panel = TemplatePrefab.CloneTree();
            
            NameElement = Panel.Q<Label>("line-teams-sponsors-value-1");
            NameElement.text = contract.Sponsor.Name;
            
            FinancesElement = Panel.Q<Label>("line-teams-sponsors-value-2");
            FinancesElement.text = $"{contract.Sponsor.Finance}";
            
            DurationElement = Panel.Q<Label>("line-teams-sponsors-value-3");
            // Start and end years are passed as a pair and formatted by FormatInterval.
            DurationElement.text = new Pair<int,int>(contract.YearStart, contract.YearEnd).FormatInterval();
            
            RemoveButton = Panel.Q<Button>("cancel-button");
            // The callback is an anonymous lambda, so it stays attached for the life of the panel.
            // Subscribers added to RemoveClick after construction are still called, because the
            // lambda reads RemoveClick at click time.
            RemoveButton.RegisterCallback<ClickEvent>(_ =>
            {
                RemoveClick?.Invoke();
            });
            
            container.Add(Panel);
        }
    }
}
