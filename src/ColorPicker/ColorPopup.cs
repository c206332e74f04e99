/*
 * A color picking popup built from a resource template: a text field holds an HTML color, Pick
 * parses it, hands it to the caller's callback and removes the popup, and Close removes it and
 * then notifies. Show sets both callbacks and the starting color; it doesn't add the popup to any
 * tree, so the caller does that.
 */
using System;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;

namespace ColorPicker
{
    public class ColorPopup : VisualElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "ColorPicker/color-popup"; }
        private VisualTreeAsset TemplatePrefab
        {
            // Loaded on first access and kept in the field for later reads by this popup.
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private TextField ColorInput { get; set; }
        private Action<Color> OnPick { get; set; }
        private Action OnClose { get; set; }

        public ColorPopup()
        {
            TemplatePrefab.CloneTree(this);
            ColorInput = this.Q<TextField>("color-input");
            this.Q<Button>("PickButton").clicked += () =>
            {
                // Text that doesn't parse as a color leaves the popup open and calls nothing.
                if (!ColorUtility.TryParseHtmlString(ColorInput.value, out var color)) return;
                OnPick?.Invoke(color);
                Close();
            };
            this.Q<Button>("CloseButton").clicked += Close;
            this.TranslateUIToolkitText();
        }

        public void Show(Color initial, Action<Color> onPick, Action onClose)
        {
            OnPick = onPick;
            OnClose = onClose;
            // Fills the field as #RRGGBB, so red shows as #FF0000 and alpha is dropped.
            ColorInput.value = "#" + ColorUtility.ToHtmlStringRGB(initial);
        }

        private void Close()
        {
            RemoveFromHierarchy();
            OnClose?.Invoke();
        }
    }
}
