/*
 * Shows a popup with one message and a single confirm button as soon as it is constructed. The
 * cloned window sits in a full-size, transparent, absolutely positioned overlay that centres it
 * and is added to the given root. The message label is created in code and styled with text and
 * margin classes, and the template's cancel button is hidden. Clicking save removes the overlay
 * from root and then calls SaveClick. Message, SaveButtonText and SaveClick can still be set after
 * construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class MessagePopupElement
    {

        private VisualTreeAsset templatePrefab;
        private static string Template { get => "templates/template-popup-window"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        protected VisualElement Overlay { get; set; }
        private VisualElement Panel { get; set; }
        
        private Label MessageLabel { get; set; }
        protected Button SaveButton { get; set; }
        protected Button CancelButton { get; set; }

        public Action SaveClick { get; set; }

        public string Message {
            get => MessageLabel.text;
            set => MessageLabel.text = value;
        }

        public string SaveButtonText
        {
            get => SaveButton.text;
            set => SaveButton.text = value;
        }


        public MessagePopupElement(VisualElement root)
        {
            Panel = TemplatePrefab.CloneTree();

            // A full-size flex layer used to centre the window; its background is fully
            // transparent.
            Overlay = new VisualElement()
            {
                style = {
                    position = Position.Absolute,
                    width = new Length(100, LengthUnit.Percent),
                    height = new Length(100, LengthUnit.Percent),
                    alignItems = Align.Center,
                    justifyContent = Justify.Center,
                    backgroundColor = new Color(0,0,0,0)
                }
            };

            var container = Panel.Q<VisualElement>("container");

            MessageLabel = new Label();
            new List<string> { "text-main", "text-center", "margin-top-10", "margin-bottom-10"} .ForEach(item => MessageLabel.AddToClassList(item));
            container.Add(MessageLabel);
            var containerButtom = Panel.Q<VisualElement>("buttons-container");

            SaveButton = containerButtom.Q<Button>("SaveButton");
            SaveButton.RegisterCallback<ClickEvent>(_ =>
            {
                // The overlay must still be a child of root at this point; this is the popup's
                // only way to close.
                root.Remove(Overlay);
                SaveClick?.Invoke();
            });

            CancelButton = containerButtom.Q<Button>("CancelButton");
            // Hidden rather than removed, leaving save as the single way to dismiss the popup.
            CancelButton.AddToClassList("hide__display");

            Overlay.Add(Panel);
            root.Add(Overlay);
        }
    }
}
