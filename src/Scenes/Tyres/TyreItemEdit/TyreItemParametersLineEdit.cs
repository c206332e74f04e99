/*
 * Builds one row for a tyre compound: a translated label and two skill controls, for performance
 * and wear resistance, that start at the given TyreParam levels. The controls are kept under fixed
 * keys, so TyreItemParametersEdit.Save can read the row's Value back as a name-to-level
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Scenes.Elements;
using Models;
using Models.Suppliers.Tyre;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tyres.TyreItemEdit
{
    public class TyreItemParametersLineEdit
    {
        private static string Template => "Tyres/line-tyre-parameters";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private VisualElement Panel { get; set; }

        private Dictionary<string, SkillElement> Elements { get; set; } = new();
        private enum TranslateElements
        {
            Rank
        }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TyreParametersEdit", item).LineBreaks();

        public TyreItemParametersLineEdit(VisualElement root, VisualElement container, string compound, TyreParam param)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = translate($"{compound}");

            // TyreItemParametersEdit.Save indexes Value by exactly "Performance" and
            // "WearResistance". Renaming a key here makes that lookup throw KeyNotFoundException.
            var data = new Dictionary<string, ParameterValue>();
            data.Add("Performance", param.Performance);
            data.Add("WearResistance", param.WearResistance);
            
            var settingsContainer = Panel.Q<VisualElement>("line-game-settings-engines-contracts-limit");
            foreach (var (key, value) in data)
            {
                // Each control is limited to MinLevel..MaxLevel and starts at the stored level
                // converted to int.
                var skillElement = new SkillElement(settingsContainer, null)
                {
                    MinValue = App.runtime.MinLevel, 
                    MaxValue = App.runtime.MaxLevel, 
                    Value = (int)value
                };
                skillElement.EnableInClassList("justify-content-center", true);
                
                Elements.Add(key, skillElement);
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Builds a new dictionary on each read from the controls' current values, so callers get a
        /// snapshot that later edits do not change.
        /// </summary>
        public Dictionary<string, int> Value => Elements.Select(item => new Tuple<string, int>(item.Key, item.Value.Value)).ToDictionary(item => item.Item1, item => item.Item2);
    }
}
