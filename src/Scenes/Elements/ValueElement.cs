using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    /// <summary>A value alone on its line (a heading over the lines that follow).</summary>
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
