/*
 * Adds an error label to a given panel and shows a message in it. The label gets
 * "error-element-label_active" only when the message has visible text, so a null, empty or
 * whitespace message clears the active state. The key argument plays no part.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ErrorElement : BaseElement
    {

        private VisualElement Panel { get; set; }
        private Label ErrorLabel { get; set; }

        public ErrorElement(VisualElement panel)
        {
            Panel = panel;
            ErrorLabel = new Label();
            ErrorLabel.AddToClassList("error-element-label");
            Panel.Add(ErrorLabel);
        }

        public override void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            ErrorLabel.EnableInClassList("error-element-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
