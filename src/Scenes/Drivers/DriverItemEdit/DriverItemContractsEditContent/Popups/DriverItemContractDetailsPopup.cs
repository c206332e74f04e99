/*
 * Builds and runs a popup for editing one driver's contract with one team. The constructor sets
 * the heading, builds the detail rows and the bonus picker into named containers, and keeps the
 * Save and Cancel buttons. Show reveals the panel and hooks the buttons, and each button handler
 * hides the panel, unhooks the buttons and raises its public action. Contract() turns the current
 * row values into a new DriverContract, and the paying-driver checkbox decides between a
 * sponsorship-only contract and a salary contract. Limits come from ContractCalculator and the
 * shared "Contract" condition group, and year choices start at the current game year.
 */
using ExtUI;
using Helpers;
using Models;
using Models.Person.Driver;
using Models.Team;
using Scenes.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent.Popups
{
    public class DriverItemContractDetailsPopup
    {
        /// <summary>
        /// These static properties read App.memory again on every access, so the date and
        /// conditions always reflect the memory of the moment.
        /// </summary>
        private static Memory Memory => App.memory;
        private static Date Date => Memory.Date;
        private static ConditionGroup ContractCondition => Memory.Conditions["Contract"];

        /// <summary>
        /// Multiplied by the sponsorship dropdown step to give the plus/minus click step, so a
        /// dropdown step of 20000 gives a click step of 1000.
        /// </summary>
        private const double StepCoefficient = 0.05; //5% от шага

        private VisualElement Panel { get; set; }
        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }

        private DisplayDriver Driver { get; set; }
        private DisplayTeam Team { get; set; }

        /// <summary>
        /// Used for the row labels, the heading and the bonus type names shown in the picker and
        /// its rows.
        /// </summary>
        private readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("DriverContractDetailsPopup", item).LineBreaks();
        private readonly Func<string, string> translateRole = item => Helpers.LangHelper.GetPhrase("DriverRole", item).LineBreaks();

        // Contact Details
        private enum Elements { DriverRole, PayingDriver, Salary, Sponsorship, YearStart, YearEnd, SigningBonus, Bonuses, ContractDetailsTitle }
        private DropdownLineElement<DriverRole> DriverRoleLineElement { get; set; }
        private CheckboxLineElement PayingDriverLineElement { get; set; }
        private DropdownPlusMinusLineElement SponsorshipLineElement { get; set; }
        private DropdownPlusMinusLineElement SalaryLineElement { get; set; }
        private DropdownLineElement<int> StartYearLineElement { get; set; }
        private DropdownLineElement<int> EndYearLineElement { get; set; }
        private DropdownPlusMinusLineElement SigningBonusLineElement { get; set; }

        // Contact Bonuses
        private VisualElement BonusesContainer { get; set; }
        private DropdownLineElement<BonusType> SelectBonusesLineElement { get; set; }
        /// <summary>
        /// Holds one row per bonus type. Contract() reads its rows, and the picker leaves out its
        /// keys.
        /// </summary>
        private Dictionary<BonusType, DropdownPlusMinusLineElement> BonusesElements { get; set; }

        /// <summary>
        /// Raised after the panel and its parent are hidden and the button callbacks are removed.
        /// </summary>
        public Action SaveButtonClicked { get; set; }
        public Action CancelButtonClicked { get; set; }

        /// <summary>
        /// Builds all the rows but registers no button callbacks, so the buttons do nothing until
        /// Show is called.
        /// </summary>
        public DriverItemContractDetailsPopup(VisualElement root, VisualElement element, DisplayDriver driver, DisplayTeam team)
        {
            Panel = element;

            Driver = driver;
            Team = team;

            // The localized title is filled with the team name under the "Name" key.
            var title = translate(Elements.ContractDetailsTitle.ToString()).Format(new Dictionary<string, object>
            {
                { "Name", team.Name }
            });

            Panel.Q<Label>("contract-details-heading").text = title;

            // Assigned before ContractDetails runs because the paying-driver handler toggles this
            // container's visibility.
            BonusesContainer = Panel.Q("bonus-elements");

            ContractDetails();
            BonusesContent();

            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
        }

        /// <summary>
        /// Show calls this, and the two button handlers call RemoveCallbacks, so each open and
        /// close cycle registers and removes the handlers once.
        /// </summary>
        private void AddCallbacks()
        {
            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void RemoveCallbacks()
        {
            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            // Saving hides the parent container as well as the panel before the callbacks are
            // removed.
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");
            RemoveCallbacks();

            SaveButtonClicked?.Invoke();
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            // Cancel hides only the panel and raises its action before removing the callbacks.
            Panel.AddToClassList("hide__display");
            CancelButtonClicked?.Invoke();
            RemoveCallbacks();
        }

        /// <summary>
        /// When the box is checked, the result is a Paid contract with only sponsorship set, and
        /// salary, signing bonus and bonuses are zero or empty. When it is unchecked, the result is
        /// a Payment contract with zero sponsorship and one ContractBonus for every row in
        /// BonusesElements. Conditions start empty and the contract starts active and not retired.
        /// </summary>
        public DriverContract Contract()
        {
            var paidType = PayingDriverLineElement.Value;
            return new DriverContract
            {
                TeamId = Team.Id,
                DriverId = Driver.Id,
                DriverRole = DriverRoleLineElement.Value,
                Salary = paidType ? 0 : SalaryLineElement.Value,
                Sponsorship = paidType ? SponsorshipLineElement.Value : 0,
                Type = paidType ? ContractType.Paid : ContractType.Payment,
                SigningBonus = paidType ? 0 : SigningBonusLineElement.Value,
                YearStart = StartYearLineElement.Value,
                YearEnd = EndYearLineElement.Value,
                Bonuses = paidType ? new List<ContractBonus>() : BonusesElements.Select(item => { return new ContractBonus { Type = item.Key, Value = item.Value.Value }; }).ToList(),
                Conditions = new List<DriverCondition>(),

                IsRetire = false,
                Active = true
            };
        }

        private void ContractDetails()
        {
            // A team with no championship counts as not playable, so its default role is
            // ReserveDriver instead of FirstDriver.
            var playable = Team.Championship?.Playable ?? false;

            var root = Panel.Q("contract-details-content-container");
            // Clearing first keeps a rebuild from stacking duplicate rows.
            root.Clear();

            DriverRoleLineElement = new DropdownLineElement<DriverRole>(root, translate(Elements.DriverRole.ToString()));
            DriverRoleLineElement.AddValues(Enum.GetValues(typeof(DriverRole)).Cast<DriverRole>().Select(item => { return new Tuple<DriverRole, string>(item, translateRole(item.ToString())); }).ToList());
            DriverRoleLineElement.Value = playable ? DriverRole.FirstDriver : DriverRole.ReserveDriver;

            PayingDriverLineElement = new CheckboxLineElement(root, translate(Elements.PayingDriver.ToString()))
            {
                Value = false
            };
            // Checking the box shows sponsorship and hides salary, signing bonus and the bonus
            // picker, and unchecking reverses this.
            PayingDriverLineElement.ValueChanged += value =>
            {
                SponsorshipLineElement.Hide(!value);
                SalaryLineElement.Hide(value);
                SigningBonusLineElement.Hide(value);

                BonusesContainer.EnableInClassList("hide__display", value);

                var role = DriverRoleLineElement.Value;

                // While checked, the role list drops ReserveDriver. While unchecked, every role is
                // listed again.
                DriverRoleLineElement.AddValues(Enum.GetValues(typeof(DriverRole)).Cast<DriverRole>().Where(item => { return (!value) || (item != DriverRole.ReserveDriver); }).Select(item => { return new Tuple<DriverRole, string>(item, translateRole(item.ToString())); }).ToList());
                // A reserve role becomes FirstDriver when the box is checked, because
                // ReserveDriver is no longer in the list. Any other role is kept.
                DriverRoleLineElement.Value = value && role == DriverRole.ReserveDriver ? DriverRole.FirstDriver : role;
            };

            // The tuple gives the minimum, the maximum, the plus/minus click step and the dropdown
            // step, and the default salary is one dropdown step.
            var (minSalaryLimit, maxSalaryLimit, stepSalaryLimit, salaryStep) = ContractCalculator.MinMaxLimits();

            SalaryLineElement = new DropdownPlusMinusLineElement(root, translate(Elements.Salary.ToString()))
            {
                ValueFormatter = value => { return value.BalanceFormat(); },

                MinValue = minSalaryLimit,
                MaxValue = maxSalaryLimit,
                ClickSteep = stepSalaryLimit,

                Value = salaryStep
            };
            // The dropdown lists multiples of the step up to the maximum using integer division,
            // so a maximum of 1000 with step 300 lists 300, 600 and 900. A zero step would throw
            // DivideByZeroException.
            SalaryLineElement.AddValues(Enumerable.Range(1, maxSalaryLimit / salaryStep).Select(item => item * salaryStep));

            var (minSponsorshipLimit, maxSponsorshipLimit) = ContractCalculator.DriverSponsorshipCalculate(Driver);
            // The step is the condition's Step percentage of the maximum, so a maximum of
            // 2,000,000 with Step 5 gives 100,000, and the click step is 5,000.
            var sponsorshipStep = Convert.ToInt32(maxSponsorshipLimit / 100.0 * (double)ContractCondition["Driver"][ConditionType.Values]["Step"]);
            var sponsorshipStepLimit = Convert.ToInt32(sponsorshipStep * StepCoefficient);

            SponsorshipLineElement = new DropdownPlusMinusLineElement(root, translate(Elements.Sponsorship.ToString()))
            {
                ValueFormatter = value => { return value.BalanceFormat(); },

                MinValue = minSponsorshipLimit,
                MaxValue = maxSponsorshipLimit,
                ClickSteep = sponsorshipStepLimit,

                Value = maxSponsorshipLimit
            };
            // The row starts at the maximum sponsorship and stays hidden until the paying-driver
            // box is checked.
            SponsorshipLineElement.AddValues(Enumerable.Range(1, maxSponsorshipLimit / sponsorshipStep).Select(item => item * sponsorshipStep).ToList());
            SponsorshipLineElement.Hide(true);

            // The duration sets how many consecutive years each year list offers, starting at the
            // current year, so a duration of 3 gives three entries.
            var durationYears = Convert.ToInt32((double)ContractCondition["Driver"][ConditionType.Terms]["Duration"]);

            StartYearLineElement = new DropdownLineElement<int>(root, translate(Elements.YearStart.ToString()));
            StartYearLineElement.AddValues(Enumerable.Range(Date.Year, durationYears).Select(item => { return new Tuple<int, string>(item, $"{item}"); }).ToList());
            StartYearLineElement.Value = Date.Year;
            // Raising the start pushes the end up to it, so the start never passes the end. If
            // that sets the end, the end's handler leaves the start as it is.
            StartYearLineElement.ValueChange += () => { EndYearLineElement.Value = Math.Max(StartYearLineElement.Value, EndYearLineElement.Value); };

            EndYearLineElement = new DropdownLineElement<int>(root, translate(Elements.YearEnd.ToString()));
            EndYearLineElement.AddValues(Enumerable.Range(Date.Year, durationYears).Select(item => { return new Tuple<int, string>(item, $"{item}"); }).ToList());
            EndYearLineElement.Value = Date.Year;
            // Lowering the end pulls the start down to it, which keeps the same start-before-end
            // rule from the other side.
            EndYearLineElement.ValueChange += () => { StartYearLineElement.Value = Math.Min(StartYearLineElement.Value, EndYearLineElement.Value); };

            // The signing bonus uses the same calculator limits as salary and follows the same
            // dropdown rule.
            var (minSigningBonusLimit, maxSigningBonusLimit, stepSigingBonusLimit, signingBonusStep) = ContractCalculator.MinMaxLimits();

            SigningBonusLineElement = new DropdownPlusMinusLineElement(root, translate(Elements.SigningBonus.ToString()))
            {
                ValueFormatter = value => { return value.BalanceFormat(); },

                MinValue = minSigningBonusLimit,
                MaxValue = maxSigningBonusLimit,
                ClickSteep = stepSigingBonusLimit,

                Value = signingBonusStep
            };
            SigningBonusLineElement.AddValues(Enumerable.Range(1, maxSigningBonusLimit / signingBonusStep).Select(item => item * signingBonusStep));
        }

        /// <summary>
        /// Each choice in the picker adds a row for that bonus type, records it in BonusesElements
        /// and rebuilds the picker without the types already in use. Removing a row offers its type
        /// again.
        /// </summary>
        private void BonusesContent()
        {
            BonusesContainer.Clear();

            var contentContainer = Panel.Q("bonuses-content-container");
            contentContainer.Clear();

            BonusesElements = new Dictionary<BonusType, DropdownPlusMinusLineElement>();

            SelectBonusesLineElement = new DropdownLineElement<BonusType>(BonusesContainer, translate(Elements.Bonuses.ToString()));
            // The dictionary is empty here, so every bonus type is offered. The filter matches the
            // rebuilds below.
            SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item => { return !BonusesElements.ContainsKey(item); }).Select(item => { return new Tuple<BonusType, string>(item, translate(item.ToString())); }).ToList());
            SelectBonusesLineElement.ValueChange += () =>
            {
                var type = SelectBonusesLineElement.Value;

                // Each bonus row gets fresh limits from the calculator and starts at one dropdown
                // step.
                var (minValue, maxValue, stepValue, step) = ContractCalculator.MinMaxLimits();

                var bonus = new DropdownPlusMinusLineElement(contentContainer, translate(type.ToString()))
                {
                    ValueFormatter = value => { return value.BalanceFormat(); },

                    MinValue = minValue,
                    MaxValue = maxValue,
                    ClickSteep = stepValue,

                    Value = step
                };
                bonus.AddValues(Enumerable.Range(1, maxValue / step).Select(item => item * step));
                // Dropping the type from the dictionary both removes it from Contract() and lets
                // the picker list it again.
                bonus.RemoveClick += () =>
                {
                    BonusesElements.Remove(type);

                    SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item => { return !BonusesElements.ContainsKey(item); }).Select(item => { return new Tuple<BonusType, string>(item, translate(item.ToString())); }).ToList());
                };

                // Add throws on a type that is already present. The picker's filtering keeps that
                // from happening through normal selection.
                BonusesElements.Add(type, bonus);

                SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item => { return !BonusesElements.ContainsKey(item); }).Select(item => { return new Tuple<BonusType, string>(item, translate(item.ToString())); }).ToList());
                // This resets the shown text without raising ValueChange, so no extra bonus row is
                // created.
                SelectBonusesLineElement.SetValueWithoutNotify("Select bonus");
            };
        }

        /// <summary>
        /// Unhides the parent and the panel, then hooks the buttons that the close handlers unhook.
        /// </summary>
        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");
            AddCallbacks();
        }

        private static int GetMaxValue(DisplayTeam team, DriverRole role, string code)
        {
            return 2147483 / global::Date.WeekCount;
        }

        private static int GetMaxValue(DisplayTeam team, DriverRole role, BonusType code)
        {
            return 2147483 / global::Date.WeekCount;
        }
    }
}
