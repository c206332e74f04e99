/*
 * Builds a labelled row from a template that holds a plus-minus dropdown and a close button.
 * Range, steps, formatter, value and change handler pass straight through to the inner
 * DropdownPlusMinusElement. That inner element reuses the row's "DropdownPlusMinus" part instead
 * of cloning its own template. The close button detaches the whole row from its parent and then
 * calls RemoveClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DropdownPlusMinusLineElement
    {

        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line(UnityDropdown)/line-label-dropdown-plus-minus"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }


        public VisualElement Panel { get; set; }
        private Label LabelElement { get; set; }
        private DropdownPlusMinusElement Dropdown { get; set; }
        private Button RemoveButton { get; set; }

        public int MinValue
        {
            get => Dropdown.MinValue;
            set => Dropdown.MinValue = value;
        }

        public int MaxValue
        {
            get => Dropdown.MaxValue;
            set => Dropdown.MaxValue = value;
        }

        public int Steep
        {
            get => Dropdown.Steep;
            set => Dropdown.Steep = value;
        }

        public int ClickSteep
        {
            get => Dropdown.ClickSteep;
            set => Dropdown.ClickSteep = value;
        }

        public Action ValueChange
        {
            get => Dropdown.ValueChange;
            set => Dropdown.ValueChange = value;
        }

        public Action RemoveClick { get; set; }


        public DropdownPlusMinusLineElement(VisualElement container,  string name)
        {
            Panel = TemplatePrefab.CloneTree();
            LabelElement = Panel.Q<Label>("line-label-input-value");
            LabelElement.text = name;
            // Passing the existing sub-element as the panel keeps the inner element from adding a
            // second copy to the row.
            Dropdown = new DropdownPlusMinusElement(Panel, Panel.Q<VisualElement>("DropdownPlusMinus"));
            RemoveButton = Panel.Q<Button>("button-close");
            RemoveButton.RegisterCallback<ClickEvent>(_ => {
                // The row leaves its parent before RemoveClick runs, so handlers see it already
                // detached.
                Panel.parent.Remove(Panel);
                RemoveClick?.Invoke();
            });
            // Applies the current lower bound through the inner setter, so the dropdown shows its
            // formatted text from the start.
            Value = MinValue;
            container.Add(Panel);
        }

        public void AddValues(IEnumerable<int> values)
        {
            Dropdown.AddValues(values);
        }

       

        /// <summary>
        /// Write-only. A new formatter affects only labels built by later AddValues calls and later
        /// Value assignments, not existing choices.
        /// </summary>
        public Func<int, string> ValueFormatter
        {
            set
            {
                Dropdown.ValueFormatter = value;
            }
        }

        public int Value
        {
            get => Dropdown.Value;
            set
            {
                Dropdown.Value = value;
            }
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }
    }
}
