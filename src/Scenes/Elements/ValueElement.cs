/*
 * Clones a one-label template into the given container and exposes that label's text as Value,
 * read and written directly with no conversion.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ValueElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-value"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private Label ValueLabel { get; set; }

        public ValueElement(VisualElement container)
        {
            // The template is loaded once per instance, on this first use of TemplatePrefab.
            VisualElement panel = TemplatePrefab.CloneTree();
            ValueLabel = panel.Q<Label>("line-value");
            container.Add(panel);
        }

        public string Value
        {
            get => ValueLabel.text;
            set => ValueLabel.text = value;
        }
    }
}
