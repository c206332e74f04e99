/*
 * A birth-date form line made of day, month and year plus/minus dropdowns, with an error label.
 * Month offers 1 to 12 and Year offers the hundred years up to the current in-game year. Whenever
 * the month or year changes, UpdateDays resets the day range to that month's length. Value
 * combines the three parts into a DateTime and splits one back into them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class DropdownPlusMinusBirthDateLineElement : BaseElement
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line(UnityDropdown)/line-label-dropdown-plus-minus-birth-date"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private DropdownPlusMinusElement Day { get; set; }
        private DropdownPlusMinusElement Month { get; set; }
        private DropdownPlusMinusElement Year { get; set; }
        private Label ErrorLabel { get; set; }

        public DropdownPlusMinusBirthDateLineElement(VisualElement container, string name)
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.Q<Label>("line-label-input-value").text = name;
            Day = new DropdownPlusMinusElement(Panel, Panel.Q<VisualElement>("birth-date-day")) { MinValue = 1 };
            Month = new DropdownPlusMinusElement(Panel, Panel.Q<VisualElement>("birth-date-month")) { MinValue = 1, MaxValue = 12 };
            Month.AddValues(Enumerable.Range(1, 12));
            var year = App.memory.Date.Year;
            // If the in-game year is Y, the years offered run from Y-100 to Y, which is 101
            // entries.
            Year = new DropdownPlusMinusElement(Panel, Panel.Q<VisualElement>("birth-date-year")) { MinValue = year - 100, MaxValue = year };
            Year.AddValues(Enumerable.Range(year - 100, 101));
            Month.ValueChange += UpdateDays;
            Year.ValueChange += UpdateDays;
            // Runs once here so Day has a range before any change event arrives.
            UpdateDays();
            ErrorLabel = Panel.Q<Label>("input-error-label");
            container.Add(Panel);
        }

        private void UpdateDays()
        {
            // Example: February in a leap year gives 29, so the days offered are 1 to 29; April
            // gives 30.
            Day.MaxValue = DateTime.DaysInMonth(Year.Value, Month.Value);
            Day.AddValues(Enumerable.Range(1, Day.MaxValue));
        }

        public DateTime Value
        {
            get => new DateTime(Year.Value, Month.Value, Day.Value);
            set
            {
                // Day is set last, after the year and month that UpdateDays uses to size the day
                // range.
                Year.Value = value.Year;
                Month.Value = value.Month;
                Day.Value = value.Day;
            }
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
