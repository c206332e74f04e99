/*
 * A labelled skill slider line with an error label for form validation. The slider range starts at
 * 0 to App.runtime.MaxLevel as read at construction, and can be changed through MinValue and
 * MaxValue. Each change of the slider is forwarded to ValueChange as an int.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class SkillLineElement : BaseElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-skill"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private SliderInt Slider { get; set; }
        private Label ErrorLabel { get; set; }

        public Action<int> ValueChange { get; set; }

        public SkillLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            Slider = Panel.Q<SliderInt>("skill-slider");
            Slider.lowValue = 0;
            // The upper bound is read once here, so later changes to MaxLevel do not reach an
            // existing line.
            Slider.highValue = App.runtime.MaxLevel;
            Slider.RegisterValueChangedCallback(evt => ValueChange?.Invoke(evt.newValue));
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        public int MinValue { get => Slider.lowValue; set => Slider.lowValue = value; }

        public int MaxValue { get => Slider.highValue; set => Slider.highValue = value; }

        public int Value
        {
            get => Slider.value;
            set => Slider.value = value;
        }

        public override void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            // A blank message clears the error; any other text shows it.
            ErrorLabel.EnableInClassList("input-error-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
