/*
 * Clones a labelled progress-bar row and draws the fill by setting the width of
 * "sponsors-progressbar-filling" as a percentage. For example, Value 42.5 draws the fill at 42.5%
 * of its track. Value reads back only the inline width, not widths that come from style sheets.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ProgressbarLineElement
    {
        
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-progressbar"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }


        private VisualElement Panel { get; set; }
        private Label LabelElement { get; set; }

        private VisualElement FillingElement { get; set; }

        public ProgressbarLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            LabelElement = Panel.Q<Label>("line-label-input-value");
            LabelElement.text = name;

            FillingElement = Panel.Q<VisualElement>("sponsors-progressbar-filling");
            // Re-applies whatever inline width is already present as a percentage before the row
            // is added.
            FillingElement.style.width = new Length(Value, LengthUnit.Percent);

            container.Add(Panel);
        }

        public float Value {
            get => FillingElement.style.width.value.value;
            set => FillingElement.style.width = new Length(value, LengthUnit.Percent);
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }
    }
}
