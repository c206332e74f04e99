/*
 * Wraps a dropdown with plus and minus buttons into one integer picker limited by MinValue and
 * MaxValue. AddValues turns integers into (number, label) pairs through ValueFormatter and gives
 * the labels to the DropdownField as its choices. Picking a label maps it back to its number, and
 * the buttons step Value by ClickSteep. Every path ends in the Value setter, which clamps
 * InnerValue and writes the formatted text into the dropdown. Set ValueFormatter before AddValues
 * and before Value, because labels are built at those moments.
 */
using ExtUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DropdownPlusMinusElement
    {

        private VisualTreeAsset templatePrefab;
        private static string Template { get => "templates/Dropdown-plus-minus"; }
        private VisualTreeAsset TemplatePrefab
        {
            // Loaded from Resources on first use and cached in the field after that.
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        /// <summary>
        /// Pairs each allowed integer with its display text. The text is what the dropdown shows
        /// and what its change callback matches against.
        /// </summary>
        List<Tuple<int, string>> Values { get; set; } = new List<Tuple<int, string>>();
        int minValue = int.MinValue;
        int maxValue = int.MaxValue;

        private VisualElement Panel { get; set; }
        private DropdownField Dropdown { get; set; }
        private Button PlusButton { get; set; }
        private Button MinusButton { get; set; }

        public int Steep { get; set; } = 1;

        int InnerValue { get; set; }

        public int MinValue
        {
            get => minValue;
            set
            {
                minValue = value;
                // Drops entries outside the new range. For example, values 1, 2 and 3 with
                // MaxValue set to 2 leave "1" and "2". Dropped entries do not come back if the
                // range widens later.
                Values = Values.Where(item => item.Item1 >= MinValue && item.Item1 <= MaxValue).ToList();
                Dropdown.choices = Values.Select(item => item.Item2).ToList();
                // Reassigning sends the current value back through the setter so it lands inside
                // the new range, for example 3 becomes 2.
                Value = Value;
            }
        }

        public int MaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
                Values = Values.Where(item => item.Item1 >= MinValue && item.Item1 <= MaxValue).ToList();
                Dropdown.choices = Values.Select(item => item.Item2).ToList();
                Value = Value;
            }
        }

        public int ClickSteep { get; set; } = 1;


        public Func<int, string> ValueFormatter { private get; set; } = value => $"{value}";

        public Action ValueChange { get; set; }

        public DropdownPlusMinusElement(VisualElement container, VisualElement panel  = null)
        {
            // A supplied panel is taken to be already placed in the tree, so only a freshly cloned
            // template is added to the container below.
            Panel = panel ?? TemplatePrefab.CloneTree();

            Initialize();
            if(panel == null)
                container.Add(Panel);
        }

        private void Initialize()
        {
            Dropdown = Panel.Q<DropdownField>();
            Dropdown.RegisterValueChangedCallback(_ => {
                // Uses the first pair whose text equals the selection, so duplicate labels resolve
                // to the earliest number. With no match, the current value is kept.
                Value = Values?.FirstOrDefault(item => item.Item2 == Dropdown.value)?.Item1 ?? InnerValue;
                ValueChange?.Invoke();
            });
            PlusButton = Panel.Q<Button>("button-plus");
            PlusButton.RegisterCallback<ClickEvent>(_ => {
                // Example: Value 5, ClickSteep 2 and MaxValue 6 give 7, which goes through MinMax
                // with the bounds before the setter applies them again.
                Value = (Value + ClickSteep).MinMax(MinValue, MaxValue);
            });
            MinusButton = Panel.Q<Button>("button-minus");
            MinusButton.RegisterCallback<ClickEvent>(_ => {
                Value = (Value - ClickSteep).MinMax(MinValue, MaxValue);
            });

            // Starts at the lower bound, which is int.MinValue unless it has been set.
            Value = MinValue;

        }

        public void AddValues(IEnumerable<int> values)
        {
            // Replaces the list rather than appending to it, and keeps only numbers inside the
            // current range.
            Values = values.Where(item => item >= MinValue && item <= MaxValue).Select(item => new Tuple<int, string>(item, ValueFormatter(item))).ToList();
            Dropdown.choices = Values.Select(item => item.Item2).ToList();
        }

        public int Value
        {
            get => InnerValue;
            set
            {
                InnerValue = value.MinMax(MinValue, MaxValue);
                // When the element is in a panel and the text differs, writing it makes the
                // DropdownField raise its change callback. This is how button clicks reach
                // ValueChange.
                Dropdown.value = ValueFormatter(InnerValue);
            }
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }


    }
}
