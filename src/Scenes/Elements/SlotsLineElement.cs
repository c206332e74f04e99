/*
 * Shows a labelled line of toggles, one per (id, name) pair, and reports each change through
 * Selected with the pair's id and the new checked state. The constructor clones the template and
 * adds it to the container. Each SetValues call then rebuilds both the toggles and the Slots map
 * from id to toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class SlotsLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-slots"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private VisualElement SlotsContainer { get; set; }

        public Action<int, bool> Selected { get; set; }

        public Dictionary<int, VisualElement> Slots { get; } = new Dictionary<int, VisualElement>();

        public SlotsLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = name;
            SlotsContainer = Panel.Q<VisualElement>("slots");
            container.Add(Panel);
        }

        public void SetValues(List<Tuple<int, string>> values)
        {
            SlotsContainer.Clear();
            Slots.Clear();
            foreach (var (id, name) in values)
            {
                var slot = new Toggle { name = "slot", label = name };
                // The lambda captures this iteration's id, so each toggle reports its own id.
                slot.RegisterValueChangedCallback(evt => Selected?.Invoke(id, evt.newValue));
                SlotsContainer.Add(slot);
                // Ids must be unique: Dictionary.Add throws on a repeated id and stops the loop.
                Slots.Add(id, slot);
            }
        }
    }
}
