/*
 * Clones a row template holding a caption, a text field and an error label, and adds it to the
 * given container. Value reads and writes the text field directly. SetError turns on
 * "input-error-label_active" for a message with visible text and turns it off for null or
 * whitespace; the key is ignored.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class InputLineElement : BaseElement
    {
        
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-input"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }


        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private TextField TextField { get; set; }
        private Label ErrorLabel { get; set; }

        /// <summary>
        /// Parts are found by name, so the template must contain "line-label-input-value",
        /// "text-input" and "input-error-label".
        /// </summary>
        public InputLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            TextField = Panel.Q<TextField>("text-input");
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        public string Value { 
            get => TextField.value;
            set => TextField.value = value;
        }

        public override void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            ErrorLabel.EnableInClassList("input-error-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
