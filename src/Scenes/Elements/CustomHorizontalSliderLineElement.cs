/*
 * A labelled integer slider whose position maps linearly onto a double range. SliderMinValue and
 * SliderMaxValue set the integer track. MinValue and MaxValue set the double range that Value
 * reads and writes.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class CustomHorizontalSliderLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-custom-horizontal-slider"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private SliderInt Slider { get; set; }

        public CustomHorizontalSliderLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            Slider = Panel.Q<SliderInt>("custom-slider-horizontal");
            container.Add(Panel);
        }

        public int SliderMinValue { get => Slider.lowValue; set => Slider.lowValue = value; }

        public int SliderMaxValue { get => Slider.highValue; set => Slider.highValue = value; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public double Value
        {
            // Example: track 0..100, range 1.0..2.0 and position 25 give 1.0 + 1.0 * 25 / 100 =
            // 1.25. Both ends of each range must differ, because each direction divides by one of
            // the spans.
            get => MinValue + (MaxValue - MinValue) * (Slider.value - SliderMinValue) / (SliderMaxValue - SliderMinValue);
            // Rounds to the nearest position, so precision is one track step. With track 0..10 and
            // range 0..1, setting 0.44 stores 4 and reads back as 0.4. Math.Round rounds halves to
            // even, so 2.5 becomes 2.
            set => Slider.value = (int)Math.Round(SliderMinValue + (SliderMaxValue - SliderMinValue) * (value - MinValue) / (MaxValue - MinValue));
        }
    }
}
