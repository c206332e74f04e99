/*
 * Runs the popup where a staff member's contract terms with one team are chosen. The constructor
 * sets the heading from the team name and builds four lines in the content container. Two are
 * salary and signing bonus steppers bounded by ContractCalculator.MinMaxLimits. The other two are
 * start and end year dropdowns spanning the duration from the Contract condition group. Show
 * unhides the panel and its parent and registers the button handlers, so it must run before the
 * buttons respond. Callers read the chosen terms through Contract(), which builds a new
 * StaffContract from the current line values.
 */
using ExtUI;
using HtmlAgilityPack;
using Models;
using Models.Person.Staff;
using Scenes.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit.StaffItemContractsEditContent.Popups
{
    public class StaffItemContractDetailsPopup
    {
        const double StepCoefficient = 0.05;
        static Memory Memory => App.memory;

        static Date Date => Memory.Date;

        static ConditionGroup ContractCondition => Memory.Conditions["Contract"];

        VisualElement Panel { get; set; }

        Button SaveButton { get; set; }
        Button CancelButton { get; set; }

        Models.Person.Staff.DisplayStaff Staff { get; set; }
        Models.Team.DisplayTeam Team { get; set; }

        DropdownPlusMinusLineElement SalaryLineElement { get; set; }

        DropdownLineElement<int> StartYearLineElement { get; set; }

        DropdownLineElement<int> EndYearLineElement { get; set; }

        DropdownPlusMinusLineElement SigningBonusLineElement { get; set; }

        public Action SaveButtonClicked { get; set; }

        public Action CancelButtonClicked { get; set; }

        readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("StaffContractDetailsPopup", item).LineBreaks();
        private enum Elements
        {
            Salary,
            YearStart,
            YearEnd,
            SigningBonus,
            ContractDetailsTitle
        }

        public StaffItemContractDetailsPopup(VisualElement root, VisualElement element, Models.Person.Staff.DisplayStaff staff, Models.Team.DisplayTeam team)
        {
            this.Panel = element;
            this.Staff = staff;
            this.Team = team;
            this.Panel.Q<Label>("contract-details-heading")
                .text = this.translate(Elements.ContractDetailsTitle.ToString()).Format(new Dictionary<string, object>{{ "Name", this.Team.Name } });
            this.ContractDetails();
            this.SaveButton = this.Panel.Q<Button>("SaveButton");
            this.CancelButton = this.Panel.Q<Button>("CancelButton");
        }

        void AddCallbacks()
        {
            this.SaveButton.RegisterCallback<ClickEvent>(this.OnSaveButtonClicked);
            this.CancelButton.RegisterCallback<ClickEvent>(this.OnCancelButtonClicked);
        }

        void RemoveCallbacks()
        {
            this.SaveButton.UnregisterCallback<ClickEvent>(this.OnSaveButtonClicked);
            this.CancelButton.UnregisterCallback<ClickEvent>(this.OnCancelButtonClicked);
        }

        void OnSaveButtonClicked(ClickEvent evt)
        {
            // Hides the panel and its parent before unregistering and raising the action, so the
            // handler runs with the popup already closed.
            this.Panel.parent.AddToClassList("hide__display");
            this.Panel.AddToClassList("hide__display");
            this.RemoveCallbacks();
            SaveButtonClicked?.Invoke();
        }

        void OnCancelButtonClicked(ClickEvent evt)
        {
            this.Panel.AddToClassList("hide__display");
            CancelButtonClicked?.Invoke();
            this.RemoveCallbacks();
        }

        /// <summary>
        /// Built fresh on each call from the current line values. The ids come from the staff and
        /// team given to the constructor, and the flags are fixed: not retiring, leader, active.
        /// </summary>
        public StaffContract Contract() =>
            new()
            {
                TeamId = this.Team.Id,
                StaffId = this.Staff.Id,
                Salary = this.SalaryLineElement.Value,
                SigningBonus = this.SigningBonusLineElement.Value,
                YearStart = this.StartYearLineElement.Value,
                YearEnd = this.EndYearLineElement.Value,
                IsRetire = false,
                IsLeader = true,
                Active = true
            };

        void ContractDetails()
        {
            VisualElement parentElement = this.Panel.Q<VisualElement>("contract-details-content-container");
            // Cleared first so the container holds only the four lines built below.
            parentElement.Clear();

            // The tuple gives minimum, maximum, per-click step and dropdown step; the salary
            // starts at one dropdown step.
            var (salaryMin, salaryMax, salaryClickStep, salaryStep) = Helpers.ContractCalculator.MinMaxLimits();
            this.SalaryLineElement = new DropdownPlusMinusLineElement(parentElement, this.translate(Elements.Salary.ToString()))
            {
                ValueFormatter = value => value.BalanceFormat(true), MinValue = salaryMin, MaxValue = salaryMax,
                ClickSteep = salaryClickStep,
                Value = salaryStep
            };
            // Lists every multiple of the step up to the maximum. With a maximum of 1000 and a
            // step of 250, Range(1, 4) gives 250, 500, 750 and 1000. Integer division drops any
            // remainder, so a maximum of 1100 gives the same four values.
            this.SalaryLineElement
                .AddValues(Enumerable.Range(1, salaryMax / salaryStep).Select(item => item * salaryStep));

            // The duration is unboxed as a double, and Convert.ToInt32 rounds it to the nearest
            // integer, with ties going to the even one.
            var durationYears = Convert.ToInt32((double)ContractCondition["Staff"][ConditionType.Terms]["Duration"]);
            this.StartYearLineElement = new DropdownLineElement<int>(parentElement, this.translate(Elements.YearStart.ToString()));
            // Offers durationYears consecutive years starting at the current one; a current year Y
            // with a duration of 3 gives Y, Y+1 and Y+2.
            this.StartYearLineElement.AddValues(Enumerable.Range(Date.Year, durationYears)
                .Select(item => new Tuple<int, string>(item, item.ToString())).ToList());
            // Set before the handler below is attached and before the end element exists, so this
            // first assignment does not touch the end year.
            this.StartYearLineElement.Value = Date.Year;
            this.StartYearLineElement.ValueChange += () =>
            {
                // Raises the end year when needed so it is never earlier than the start.
                this.EndYearLineElement.Value = Math.Max(this.StartYearLineElement.Value, this.EndYearLineElement.Value);
            };

            this.EndYearLineElement = new DropdownLineElement<int>(parentElement, this.translate(Elements.YearEnd.ToString()));
            this.EndYearLineElement.AddValues(Enumerable.Range(Date.Year, durationYears)
                    .Select(item => new Tuple<int, string>(item, item.ToString())).ToList());
            this.EndYearLineElement.Value = Date.Year;
            this.EndYearLineElement.ValueChange += () =>
            {
                // Lowers the start year when needed so it is never later than the end; with the
                // start handler, the pair keeps start no later than end.
                this.StartYearLineElement.Value = Math.Min(this.StartYearLineElement.Value, this.EndYearLineElement.Value);
            };

            // The signing bonus uses the same limits as the salary, fetched again.
            var (sbMin, sbMax, sbClickStep, sbStep) = Helpers.ContractCalculator.MinMaxLimits();

            this.SigningBonusLineElement = new DropdownPlusMinusLineElement(parentElement, this.translate(Elements.SigningBonus.ToString()))
            {
                ValueFormatter = value => value.BalanceFormat(true), MinValue = sbMin, MaxValue = sbMax,
                ClickSteep = sbClickStep,
                Value = sbStep
            };
            this.SigningBonusLineElement
                .AddValues(Enumerable.Range(1, sbMax/sbStep).Select(item => item * sbStep));
        }

        public void Show()
        {
            this.Panel.parent.RemoveFromClassList("hide__display");
            // The parent is unhidden too, because save hides both the panel and its parent.
            this.Panel.RemoveFromClassList("hide__display");
            this.AddCallbacks();
        }

        static int GetMaxValue(Models.Team.DisplayTeam team, string code)
        {
            return 21474836;
        }
    }
}
