/*
 * Builds one row of a staff member's contract list from the "Teams/line-teams-drivers" template.
 * The constructor clones the template, fills its labels from a DisplayStaffContract and appends
 * the row to the given container. The remove button only forwards clicks to RemoveClick, which the
 * owner assigns after construction.
 */
using System;
using ExtUI;
using Helpers;
using Models.Person.Staff;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit.StaffItemContractsEditContent
{
    public class StaffItemContractElement
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/line-teams-drivers";

        /// <summary>
        /// Loads the template from Resources on first use and caches it in templatePrefab for later
        /// reads by this instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => this.templatePrefab ?? (this.templatePrefab = Resources.Load<VisualTreeAsset>(StaffItemContractElement.Template));
        
        public VisualElement Panel { get; set; }

        private Label NameElement { get; set; }

        private Label SkillsElement { get; set; }

        private Label DurationElement { get; set; }

        private Button RemoveButton { get; set; }

        public Action RemoveClick { get; set; }

        public StaffItemContractElement(VisualElement root, VisualElement container, DisplayStaffContract contract)
        {
            this.Panel = this.TemplatePrefab.CloneTree();
            {
                this.NameElement = this.Panel.Q<Label>("line-teams-drivers-value-1");
                this.NameElement.text = contract.Team.Name;
                this.SkillsElement = this.Panel.Q<Label>("line-teams-drivers-value-2");
                this.SkillsElement.text = "";
                this.DurationElement = this.Panel.Q<Label>("line-teams-drivers-value-3");
                // Shows the contract's start and end years as one interval string; the skills
                // column is left blank.
                this.DurationElement.text = new Pair<int, int>(contract.YearStart, contract.YearEnd).FormatInterval();
                this.RemoveButton = this.Panel.Q<Button>("cancel-button");
                // RemoveClick is read at click time, so a delegate assigned after the constructor
                // still runs; with none set the click does nothing.
                this.RemoveButton.RegisterCallback<ClickEvent>(_ => this.RemoveClick?.Invoke());
            }
            container.Add(this.Panel);
        }
    }
}
