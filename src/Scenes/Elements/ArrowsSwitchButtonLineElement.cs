/*
 * A labelled integer picker whose arrow buttons step the value by one within MinValue and
 * MaxValue. Every change goes through Value, which always refreshes the shown number but raises
 * ValueChanged only when the number actually differs.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ArrowsSwitchButtonLineElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-arrows-switch-button"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label ValueLabel { get; set; }
        private int current;

        public int MinValue { get; set; }
        public int MaxValue { get; set; } = int.MaxValue;

        public Action<int> ValueChanged { get; set; }

        public ArrowsSwitchButtonLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = name;
            ValueLabel = Panel.Q<Label>("arrows-switch-value");
            // The arrows clamp but a direct assignment to Value does not. At Value 0 with MinValue
            // 0, a left click leaves 0 and raises no event.
            Panel.Q<Button>("arrow-left-button").clicked += () => Value = Math.Max(Value - 1, MinValue);
            Panel.Q<Button>("arrow-right-button").clicked += () => Value = Math.Min(Value + 1, MaxValue);
            // current already starts at 0, so this only writes the label and raises no event.
            Value = 0;
            container.Add(Panel);
        }

        public int Value
        {
            get => current;
            set
            {
                ValueLabel.text = $"{value}";
                if (current == value) return;
                current = value;
                ValueChanged?.Invoke(value);
            }
        }
    }
}
