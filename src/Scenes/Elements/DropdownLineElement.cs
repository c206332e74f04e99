/*
 * A labelled dropdown form line with an error label, built on DropdownElement. The constructor
 * clones the line template and hands it to DropdownElement as its panel, so the inner element
 * binds the dropdown inside this line instead of creating its own. The line is then added to the
 * container. Value, AddValues, SetValueWithoutNotify and ValueChange pass straight through, while
 * SetError, Hide and EnableInClassList act on the line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DropdownLineElement<T> : BaseElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line(UnityDropdown)/line-label-dropdown"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private DropdownElement<T> Dropdown { get; set; }
        private Label ErrorLabel { get; set; }

        /// <summary>
        /// Stored on the inner DropdownElement, which raises it on every change of the field;
        /// listeners read Value to get the new item.
        /// </summary>
        public Action ValueChange
        {
            get => Dropdown.ValueChange;
            set => Dropdown.ValueChange = value;
        }

        public DropdownLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            // Because Panel is passed in, the inner element adds nothing to container itself.
            Dropdown = new DropdownElement<T>(container, Panel);
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        public void AddValues(List<Tuple<T, string>> values)
        {
            Dropdown.AddValues(values);
        }

        public T Value
        {
            get => Dropdown.Value;
            set => Dropdown.Value = value;
        }

        public void SetValueWithoutNotify(string text)
        {
            Dropdown.SetValueWithoutNotify(text);
        }

        /// <summary>
        /// true hides the whole line and false shows it.
        /// </summary>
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
            // A null, empty or whitespace message hides the error label; any other text shows it.
            ErrorLabel.EnableInClassList("input-error-label_active", !string.IsNullOrWhiteSpace(message));
            ErrorLabel.text = message;
        }
    }
}
