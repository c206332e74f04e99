/*
 * A labelled checkbox line: clones the template, sets the caption and forwards each toggle change
 * to ValueChanged, with Value reading and writing the toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class CheckboxLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-checkbox"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Toggle Toggle { get; set; }

        public Action<bool> ValueChanged { get; set; }

        public CheckboxLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = name;
            Toggle = Panel.Q<Toggle>("checkbox");
            // Fires for user clicks and also for Value assignments that change the state, because
            // Toggle.value raises a change event when the new value differs.
            Toggle.RegisterValueChangedCallback(evt => ValueChanged?.Invoke(evt.newValue));
            container.Add(Panel);
        }

        public bool Value
        {
            get => Toggle.value;
            set => Toggle.value = value;
        }
    }
}
