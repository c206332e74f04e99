/*
 * A skill slider bound either to a panel the caller passes in or to a freshly cloned template that
 * is added to container. MinValue, MaxValue and Value pass straight through to the underlying
 * SliderInt, and no change event is exposed.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class SkillElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/skill"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private SliderInt Slider { get; set; }

        public SkillElement(VisualElement container, VisualElement panel = null)
        {
            // A passed-in panel is reused and left where the caller placed it; only a cloned
            // template is added here.
            Panel = panel ?? TemplatePrefab.CloneTree();
            Slider = Panel.Q<SliderInt>("skill-slider");
            if (panel == null)
                container.Add(Panel);
        }

        public int MinValue { get => Slider.lowValue; set => Slider.lowValue = value; }

        public int MaxValue { get => Slider.highValue; set => Slider.highValue = value; }

        public int Value
        {
            get => Slider.value;
            set => Slider.value = value;
        }

        public void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }
    }
}
