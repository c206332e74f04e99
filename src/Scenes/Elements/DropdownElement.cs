/*
 * Wraps a DropdownField so callers work with typed values while the field shows text labels.
 * AddValues stores (value, label) pairs and makes the labels the choices. Value maps between the
 * shown label and its value by a linear search over those pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DropdownElement<T>
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/dropdown"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private List<Tuple<T, string>> Values { get; set; } = new List<Tuple<T, string>>();

        private VisualElement Panel { get; set; }
        private DropdownField Dropdown { get; set; }

        public Action ValueChange { get; set; }

        /// <summary>
        /// When a panel is passed in, the dropdown is looked up inside it and placing it is left to
        /// the caller; otherwise a template is cloned and added to container.
        /// </summary>
        public DropdownElement(VisualElement container, VisualElement panel = null)
        {
            Panel = panel ?? TemplatePrefab.CloneTree();
            Dropdown = Panel.Q<DropdownField>("dropdown");
            Dropdown.RegisterValueChangedCallback(_ => ValueChange?.Invoke());
            if (panel == null)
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
                // Takes the first pair whose label equals the shown text. Duplicate labels
                // therefore resolve to the first pair, and no match (for example after clearing)
                // returns default(T).
                var item = Values.FirstOrDefault(value => value.Item2 == Dropdown.value);
                return item == null ? default : item.Item1;
            }
            // A value with no matching pair sets the field to null, which clears the shown text.
            set => Dropdown.value = Values.FirstOrDefault(item => Equals(item.Item1, value))?.Item2;
        }

        /// <summary>
        /// Takes label text rather than a T value, and raises no ValueChange.
        /// </summary>
        public void SetValueWithoutNotify(string text)
        {
            Dropdown.SetValueWithoutNotify(text);
        }
    }
}
