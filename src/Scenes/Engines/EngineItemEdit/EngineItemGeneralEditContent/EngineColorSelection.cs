/*
 * Shows one editable engine color: a label, a swatch with its hex text, and a button that opens a
 * color popup. Picking a color only updates the swatch and label; SetEngineColor later reads the
 * swatch back and stores it on the engine. A null property means one of the two fixed oval colors
 * named by key; otherwise the color lives under key in the engine's color map.
 */
using System;
using ExtUI;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace Scenes.Engines.EngineItemEdit.EngineItemGeneralEditContent
{
    public class EngineColorSelection
    {
        private VisualTreeAsset templatePrefab;

        private static String Template => "Engines/line-engines-color-selection";

        private VisualTreeAsset TemplatePrefab
        {
            get { return templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }
        
        private VisualElement Panel { get; set; }

        private Label NameLabel { get; set; }

        private VisualElement Color { get; set; }

        private Label ColorLabel { get; set; }

        private Button Button { get; set; }
        
        private Models.Suppliers.Engine.DisplayEngineCompany Engine { get; set; }
        
        private String Key { get; set; }
        
        /// <summary>
        /// Null for the named oval colors; otherwise a shader property ID used to read the starting
        /// color from engine.Colors.
        /// </summary>
        private int? Property { get; set; }
        
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("EngineColorEdit", item).LineBreaks();

        public EngineColorSelection(VisualElement root, VisualElement container, Models.Suppliers.Engine.DisplayEngineCompany engine, string key, int? property = null)
        {
            Engine = engine;
            Key = key;
            Property = property;
            Panel = TemplatePrefab.CloneTree();
            NameLabel = Panel.Q<Label>("line-teams-color-selection-text");
            NameLabel.text = translate(key);
            // Any key other than the two oval names with a null property throws here.
            var color = property switch
            {
                null => key switch{
                    "CarOvalBgColor" => engine.Color,
                    "CarOvalTextColor" => engine.TextColor,
                    _ => throw new ArgumentOutOfRangeException(nameof(key), key, null)
                },
                _ => engine.Colors[property.Value]
            };
            Color = Panel.Q<VisualElement>("color-sample");
            Color.style.backgroundColor = color;
            ColorLabel = Panel.Q<Label>("line-teams-pilots-value-2");
            ColorLabel.text = ColorUtility.ToHtmlStringRGB(color);
            Button = Panel.Q<Button>("pick-color-button");
            // One popup per line, added to root again on each click.
            var colorPopup = new ColorPicker.ColorPopup();
            Button.RegisterCallback<ClickEvent>(_ =>
            {
                root.Add(colorPopup);
                // The popup starts from the current swatch color; the empty cancel callback leaves
                // the swatch as it was.
                colorPopup.Show(Color.style.backgroundColor.value, item =>
                {
                    Color.style.backgroundColor = item;
                    ColorLabel.text = ColorUtility.ToHtmlStringRGB(item);
                },() => {  });
            });
            container.Add(Panel);
        }

        public void SetEngineColor()
        {
            // The swatch, not the popup, is the source of the saved value.
            var color = Color.style.backgroundColor.value;
            if (Property is null)
            {
                switch (Key)
                {
                    case "CarOvalBgColor":
                        Engine.Color = color;
                        break;
                    case "CarOvalTextColor":
                        Engine.TextColor = color;
                        break;
                }
            }
            else
            {
                // Stored as a hex string under the key name, although the starting value was read
                // through the property ID; pure red is written as "#FF0000".
                Engine.Obj.Colors[Key] = "#" + ColorUtility.ToHtmlStringRGB(color);
            }
        }
    }
}
