/*
 * Builds one row of an engine-supplier list from a UI Toolkit template and appends it to the given
 * container. The row shows the engine's name and four numbers from its current project. Its edit
 * and remove buttons call the public callbacks, which are read only at click time, so callers may
 * assign them after construction. Rows with an odd index get a dark background class, which gives
 * alternating stripes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Models.Suppliers.Engine;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Engines
{
    public class EngineItem
    {
        private static string Template => "Engines/line-engines-list";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private VisualElement Panel { get; set; }
        
        public Action EditClicked { get; set; }
        
        public Action RemoveClicked { get; set; }

        public EngineItem(VisualElement container, DisplayEngineCompany engine, int index)
        {
            Panel = TemplatePrefab.CloneTree();

            var name = Panel.Q<Label>("line-engines-list-value-1");

            name.text = engine.Name;
            
            var project = engine.CurrentProject;

            var items = new List<ParameterValue>()
            {
                project.Power,
                project.Reliability,
                project.Heating,
                project.FuelEconomy,
            };
            
            // Range(2, 4) yields label suffixes 2..5, and Select's index yields 0..3, so value-2
            // shows Power, value-3 Reliability, value-4 Heating and value-5 FuelEconomy.
            foreach (var item in Enumerable.Range(2, items.Count).Select((item, key) => new Tuple<int, Label>(key, Panel.Q<Label>($"line-engines-list-value-{item}"))).ToList())
            {
                var (key, value) = item;

                var val = items[key];

                value.text = $"{val.ToInt32()}";
            }

            Panel.Q<Button>("EditButton").clicked += () => EditClicked?.Invoke();
            
            Panel.Q<Button>("cancel-button").clicked += () => RemoveClicked?.Invoke();
            
            if (index % 2 != 0) Panel.AddToClassList("bg-color-dark");
            
            container.Add(Panel);
        }
    }
}
