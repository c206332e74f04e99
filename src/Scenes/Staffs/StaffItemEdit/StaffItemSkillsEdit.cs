/*
 * Builds the skills tab of the staff editor: one line per skill of the staff, plus a reputation
 * container that is cleared and left empty. Each line's ValueChange writes a new ParameterValue
 * straight into its skill, so edits reach the staff as they happen. Validate returns no problems,
 * and Save has nothing left to copy.
 */
using System.Collections.Generic;
using ExtUI;
using Models;
using Models.Person.Staff;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit
{
    public class StaffItemSkillsEdit : StaffItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Staff/tab-staff-skills";
        private VisualTreeAsset TemplatePrefab => this.templatePrefab ?? (this.templatePrefab = Resources.Load<VisualTreeAsset>(StaffItemSkillsEdit.Template));

        private VisualElement ContainerSkillsElement { get; set; }
        private VisualElement ContainerReputationElement { get; set; }

        public StaffItemSkillsEdit(VisualElement root, VisualElement container, DisplayStaff staff)
        {
            Panel = this.TemplatePrefab.CloneTree();
            {
                this.ContainerSkillsElement = Panel.Q<VisualElement>("lines-container__skills");
                this.ContainerSkillsElement.Clear();
                foreach (var (name, skill) in staff.StaffSkills)
                {
                    // Each line is bounded by the runtime's MinLevel and MaxLevel and starts at
                    // the skill value cast to int.
                    var skillLineElement = new SkillLineElement(this.ContainerSkillsElement, skill.Name)
                        { MinValue = App.runtime.MinLevel, MaxValue = App.runtime.MaxLevel, Value = (int)skill.Value };
                    // The handler captures this iteration's skill and line, so each line updates
                    // only its own skill. The ParameterValue receives the value, then the maximum,
                    // then the minimum.
                    skillLineElement.ValueChange += value => skill.Value =
                        new ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);
                }

                this.ContainerReputationElement = Panel.Q<VisualElement>("lines-container__reputation");
                this.ContainerReputationElement.Clear();
            }
            container.Add(Panel);
        }

        public override List<System.Tuple<string, BaseElement, string>> Validate()
        {
            return new List<System.Tuple<string, BaseElement, string>>();
        }

        public override void Save()
        {
            // Do nothing;
        }
    }
}
