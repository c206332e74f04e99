/*
 * A TextField with a placeholder label that is shown while the text is null or empty and hidden
 * otherwise.
 */
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class BetterTextField : TextField
    {
        private readonly Label placeholderLabel = new Label { name = "placeholder" };

        public BetterTextField()
        {
            placeholderLabel.AddToClassList("placeholder");
            Add(placeholderLabel);
            this.RegisterValueChangedCallback(evt => ShowPlaceholder(evt.newValue));
        }

        public string Placeholder
        {
            get => placeholderLabel.text;
            set
            {
                placeholderLabel.text = value;
                // Re-checks against the current text, because the change callback runs only when
                // the value changes.
                ShowPlaceholder(this.value);
            }
        }

        private void ShowPlaceholder(string text)
        {
            placeholderLabel.style.display = string.IsNullOrEmpty(text) ? DisplayStyle.Flex : DisplayStyle.None;
        }
    }
}
