/*
 * A labelled double input line that pushes any entered value below MinValue back up to MinValue.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DoubleInputLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-double-input"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private DoubleField DoubleField { get; set; }

        /// <summary>
        /// Defaults to double.MinValue, so nothing is clamped until a bound is set. Raising
        /// MinValue later does not change the current value.
        /// </summary>
        public double MinValue { get; set; } = double.MinValue;

        public DoubleInputLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            DoubleField = Panel.Q<DoubleField>("text-input");
            DoubleField.RegisterValueChangedCallback(evt =>
            {
                // The reset raises a second change event carrying MinValue, which passes the
                // check, so this does not loop. It also clamps values assigned through Value.
                if (evt.newValue < MinValue)
                    DoubleField.value = MinValue;
            });
            container.Add(Panel);
        }

        public double Value
        {
            get => DoubleField.value;
            set => DoubleField.value = value;
        }
    }
}
