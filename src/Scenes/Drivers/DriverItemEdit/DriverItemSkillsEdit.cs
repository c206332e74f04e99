/*
 * Builds the skills tab: one SkillLineElement per driver skill, bounded by the runtime's min and
 * max levels, plus a reputation selector. Skill edits are written into each skill immediately as a
 * new ParameterValue. The reputation value is applied only in Save, which replaces the driver's
 * Reputation with one entry at the current game date. Validate returns no errors.
 */
using System;
using System.Collections.Generic;
using Helpers;
using Scenes.Elements;
using ExtUI;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    public class DriverItemSkillsEdit : DriverItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Drivers/tab-driver-skills";

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;

        private Models.Person.Driver.DisplayDriver Driver { get; set; }

        private VisualElement ContainerSkillsElement { get; set; }
        
        private VisualElement ContainerReputationElement { get; set; }

        private ArrowsSwitchButtonLineElement ReputationElement { get; set; }

        private enum Elements
        {
            Reputation,
        }
        
        public DriverItemSkillsEdit(VisualElement root, VisualElement container, Models.Person.Driver.DisplayDriver driver)
        {
            Driver = driver;
            Panel = TemplatePrefab.CloneTree();
            
            ContainerSkillsElement = Panel.Q<VisualElement>("lines-container__skills");
            ContainerSkillsElement.Clear();
            // Only the skill object is used; the key is discarded.
            foreach (var (_,skill) in driver.DriverSkills)
            {
                var skillLineElement = new SkillLineElement(ContainerSkillsElement, skill.Name)
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = (int)skill.Value
                };
                // Each handler captures its own skill and element, because the foreach variable is
                // fresh on each iteration.
                skillLineElement.ValueChange += value =>
                {
                    // The value is stored together with the element's max and min bounds, passed
                    // in that order.
                    skill.Value = new Models.ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);

                };
            }
            
            ContainerReputationElement = Panel.Q<VisualElement>("lines-container__reputation");
            ContainerReputationElement.Clear();
            // translate is declared below this constructor, but field initializers run before the
            // constructor body, so it is already set here.
            ReputationElement = new ArrowsSwitchButtonLineElement(ContainerReputationElement, translate($"{Elements.Reputation}"))
            {
                Value = (int)Driver.Obj.Reputation
            };
            
            container.Add(Panel);
        }

        /// <summary>
        /// Looks the key up in the "DriverSkills" phrase group and applies LineBreaks to the
        /// result.
        /// </summary>
        private readonly Func<string,string> translate = item => LangHelper.GetPhrase("DriverSkills", item).LineBreaks();

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void Save()
        {
            // This replaces the whole Reputation object. Any earlier Changes history is dropped,
            // leaving a single entry that maps the current game date to the selector's value.
            Driver.Obj.Reputation = new Models.Reputation()
            {
                Changes = new Dictionary<Date, double>()
                {
                    { Memory.Date, ReputationElement.Value }
                }
            };
        }
    }
}
