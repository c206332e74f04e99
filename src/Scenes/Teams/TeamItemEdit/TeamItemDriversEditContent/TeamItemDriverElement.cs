/*
 * Builds one row of a team's driver list from a UI template. The constructor fills three labels
 * with the driver's name, the contract's year span and the translated role, then appends the row
 * to the container. The cancel button only raises RemoveClick, so whoever assigns that callback
 * decides what removal means.
 */
using System;
using ExtUI;
using Helpers;
using Models.Person.Driver;
using UnityEngine.UIElements;
using static ExtUI.StringExtensions;

namespace Scenes.Teams.TeamItemEdit.TeamItemDriversEditContent
{
    public class TeamItemDriverElement
    {
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Teams/line-teams-drivers";

        /// <summary>
        /// Cached in templatePrefab for this instance only, so each new row calls Resources.Load
        /// again.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        
        public VisualElement Panel { get; set; }

        private Label Name { get; set; }

        private Label Duration { get; set; }

        private Label Role { get; set; }
        
        private Button RemoveButton { get; set; }

        public Action RemoveClick { get; set; }

        private readonly Func<string, string> translateRole = (item) => LangHelper.GetPhrase("DriverRole", item).LineBreaks();

        public TeamItemDriverElement(VisualElement root, VisualElement container, DisplayDriverContract contract)
        {
            Panel = TemplatePrefab.CloneTree();

            Name = Panel.Q<Label>("line-teams-drivers-value-1");
            Name.text = contract.Driver.Name;
            
            Duration = Panel.Q<Label>("line-teams-drivers-value-2");
            Duration.text = new Pair<int, int>(contract.YearStart, contract.YearEnd).FormatInterval();
            
            Role = Panel.Q<Label>("line-teams-drivers-value-3");
            // The role enum is formatted to its name, and that name is used as the key in the
            // DriverRole phrase group.
            Role.text = translateRole(string.Format("{0}", contract.DriverRole));
            
            RemoveButton = Panel.Q<Button>("cancel-button");
            
            // RemoveClick is read at click time, so it can be assigned after construction; with
            // none set, a click does nothing.
            RemoveButton.RegisterCallback<ClickEvent>(_ => RemoveClick?.Invoke());
            
            container.Add(Panel);
        }
    }
}
