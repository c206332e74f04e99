/*
 * A read-only line made of a name label, a value label and an error label, cloned from one
 * template and added to the container at construction. Value reads and writes the value label's
 * text. Hide and EnableInClassList apply classes to the whole panel rather than to one label.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ValueLineElement : BaseElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-value"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private Label ValueLabel { get; set; }
        private Label ErrorLabel { get; set; }

        public ValueLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            ValueLabel = Panel.Q<Label>("line-value");
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        public string Value
        {
            get => ValueLabel.text;
            set => ValueLabel.text = value;
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }

        public override void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            // The key is unused here. A null, empty or whitespace message turns the active class
            // off, so "  " turns it off while still becoming the label text.
            ErrorLabel.EnableInClassList("input-error-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
