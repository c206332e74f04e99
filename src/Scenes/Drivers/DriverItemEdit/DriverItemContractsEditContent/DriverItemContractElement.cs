/*
 * Builds one row of a driver's contract list from a UI template. It clones the template, fills
 * three labels with the team name, the formatted year interval and the translated role, and then
 * appends the row to the given container. Removing the row is not handled here: clicks on its
 * cancel button are passed on to whatever RemoveClick holds.
 */
using System;
using ExtUI;
using Helpers;
using Models.Person.Driver;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent
{
    public class DriverItemContractElement
    {
        private static string Template => "Teams/line-teams-drivers";
        private VisualTreeAsset templatePrefab;
        /// <summary>
        /// The template is loaded from Resources on first access and reused by this instance after
        /// that.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        public VisualElement Panel { get; set; }

        private Label Name { get; set; }
        private Label Duration { get; set; }
        private Label Role { get; set; }

        private Button RemoveButton { get; set; }

        public Action RemoveClick { get; set; }

        private readonly Func<string, string> translateRole = item => LangHelper.GetPhrase("DriverRole", item).LineBreaks();

        public DriverItemContractElement(VisualElement root, VisualElement container, DisplayDriverContract contract)
        {
            Panel = TemplatePrefab.CloneTree();

            Name = Panel.Q<Label>("line-teams-drivers-value-1");
            Name.text = contract.Team.Name;

            Duration = Panel.Q<Label>("line-teams-drivers-value-2");
            Duration.text = new Pair<int, int>(contract.YearStart, contract.YearEnd).FormatInterval();

            Role = Panel.Q<Label>("line-teams-drivers-value-3");
            Role.text = translateRole($"{contract.DriverRole}");

            RemoveButton = Panel.Q<Button>("cancel-button");
            // The delegate is read when the click happens, so RemoveClick can be assigned after
            // construction. If it is still null, the click does nothing.
            RemoveButton.RegisterCallback<ClickEvent>(_ => RemoveClick?.Invoke());

            container.Add(Panel);
        }
    }
}
