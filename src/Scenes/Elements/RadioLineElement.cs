/*
 * A labelled radio button line that reports each change of its checked state through Selected.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class RadioLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-radio"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private RadioButton Radio { get; set; }

        public Action<bool> Selected { get; set; }

        public RadioLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = name;
            Radio = Panel.Q<RadioButton>("radio");
            // Selected receives true when this button becomes checked and false when it is
            // unchecked.
            Radio.RegisterValueChangedCallback(evt => Selected?.Invoke(evt.newValue));
            container.Add(Panel);
        }
    }
}
