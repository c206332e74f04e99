/*
 * Builds the Parameters tab: one skill line for each of four engine project parameters, bounded by
 * the runtime's min and max level. Unlike the General tab, edits are written to the engine's
 * current project as soon as a value changes, so Validate reports nothing and Save does nothing.
 * Undoing these changes therefore depends on the memory snapshot that the engine list restores on
 * cancel.
 */
using System;
using System.Collections.Generic;
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Engine;
using Scenes.Drivers.DriverItemEdit;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace Scenes.Engines.EngineItemEdit
{
    public class EngineItemParametersEdit : EngineItemBaseEdit
    {

        private VisualTreeAsset templatePrefab;

        private static String Template => "Engines/tab-engines-parameter";

        private VisualTreeAsset TemplatePrefab
        {
            get { return templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        private VisualElement ContainerParametersElement { get; set; }
        
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("EngineParametersEdit", item).LineBreaks();

        public EngineItemParametersEdit(VisualElement root, VisualElement container, DisplayEngineCompany engine)
        {
            Panel = TemplatePrefab.CloneTree();
            ContainerParametersElement = Panel.Q<VisualElement>("tab-engine-parameter-lines");
            ContainerParametersElement.Clear();

            // Every handler captures this project object, so later writes go to the project that
            // was current when the tab was built.
            var project = engine.CurrentProject;
            var propertyList = new List<Tuple<String, ParameterValue>>();
            propertyList.Add(new Tuple<string, ParameterValue>("Heating", project.Heating));
            propertyList.Add(new Tuple<string, ParameterValue>("Power", project.Power));
            propertyList.Add(new Tuple<string, ParameterValue>("Reliability", project.Reliability));
            propertyList.Add(new Tuple<string, ParameterValue>("FuelEconomy", project.FuelEconomy));
            foreach (var (key, levelValue) in propertyList)
            {
                // The line starts at the ParameterValue cast to int, with its bounds taken from
                // App.runtime.
                var skillLineElement = new SkillLineElement(ContainerParametersElement, translate(key))
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = (int)levelValue
                };
                // key and skillLineElement are per-iteration locals, so each handler updates only
                // its own parameter.
                skillLineElement.ValueChange  += (value) =>
                {
                    switch (key)
                    {
                        case "Heating":
                            // A new ParameterValue replaces the old one, reusing the line's max
                            // and min.
                            project.Heating = new ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);
                            break;
                        case "Power":
                            project.Power = new ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);
                            break;
                        case "Reliability":
                            project.Reliability = new ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);
                            break;
                        case "FuelEconomy":
                            project.FuelEconomy = new ParameterValue(value, skillLineElement.MaxValue, skillLineElement.MinValue);
                            break;
                    }
                };
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Empty list: nothing on this tab can fail validation.
        /// </summary>
        public override List<Tuple<String, BaseElement, String>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>(){};
            
        }

        /// <summary>
        /// Nothing to write; every change was already applied by the ValueChange handlers.
        /// </summary>
        public override void Save()
        {
        }
    }
}
