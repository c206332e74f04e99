using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    /// <summary>A label and a dropdown of values of T, each shown as its text.</summary>
    public class DropdownLineElement<T> : BaseElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line(UnityDropdown)/line-label-dropdown"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private List<Tuple<T, string>> Values { get; set; } = new List<Tuple<T, string>>();

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private DropdownField Dropdown { get; set; }
        private Label ErrorLabel { get; set; }

        public Action ValueChange { get; set; }

        public DropdownLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            Dropdown = Panel.Q<DropdownField>("dropdown");
            Dropdown.RegisterValueChangedCallback(_ => ValueChange?.Invoke());
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        public void AddValues(List<Tuple<T, string>> values)
        {
            Values = values;
            Dropdown.choices = Values.Select(item => item.Item2).ToList();
        }

        public T Value
        {
            get
            {
                var item = Values.FirstOrDefault(value => value.Item2 == Dropdown.value);
                return item == null ? default : item.Item1;
            }
            set => Dropdown.value = Values.FirstOrDefault(item => Equals(item.Item1, value))?.Item2;
        }

        public void SetValueWithoutNotify(string text)
        {
            Dropdown.SetValueWithoutNotify(text);
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }

        public override void EnableInClassList(string className, bool enable)
        {
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            ErrorLabel.EnableInClassList("input-error-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
