/*
 * Builds a popup for setting up a driver's contract with a team and turns the chosen values into a
 * contract object. The constructor fills the heading and builds every input row through
 * ContractDetails and BonusesContent. Show makes the panel visible and registers the button
 * handlers, and the save and cancel handlers hide it again and remove them. Contract reads the
 * current row values into a new DriverContract. When the paying-driver box is ticked, salary,
 * signing bonus and bonuses are zeroed or emptied; otherwise sponsorship is zeroed. Show must be
 * called before the buttons respond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Person.Driver;
using Scenes.Elements;
using UnityEngine.UIElements;
using Team = Models.Team;
using Driver = Models.Person.Driver;

namespace Scenes.Teams.TeamItemEdit.TeamItemDriversEditContent.Popups
{
    public class TeamItemContractDetailsPopup
    {
        /// <summary>
        /// Fraction of the sponsorship dropdown step used as the plus/minus click step; a step of
        /// 10000 gives a click step of 500.
        /// </summary>
        private const double StepCoefficient = 0.05;
    
        /// <summary>
        /// Member names become phrase keys through string interpolation in translate, so renaming a
        /// member changes which phrase is looked up.
        /// </summary>
        private enum Elements
        {
            DriverRole,
            PayingDriver,
            Salary,
            Sponsorship,
            YearStart,
            YearEnd,
            SigningBonus,
            Bonuses,
            ContractDetailsTitle
        }

        /// <summary>
        /// Both lookups pass the key through LineBreaks; translate reads the popup's phrase group
        /// and translateRole reads the group named after DriverRole.
        /// </summary>
        private readonly Func<string, string> translate = (item) => LangHelper.GetPhrase("TeamDriverContractDetailsPopup", item).LineBreaks();
        private readonly Func<string, string> translateRole = (item) => LangHelper.GetPhrase(nameof(DriverRole), item).LineBreaks();
        
        /// <summary>
        /// These shortcuts read App.memory on every access, so they reflect the current date and
        /// conditions rather than values captured at construction.
        /// </summary>
        private static Memory Memory => App.memory;
        private static Date Date => Memory.Date;
        private static ConditionGroup ContractCondition => Memory.Conditions[nameof(Contract)];

        private VisualElement Panel { get; set; }
    
        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }
    
        private Team.DisplayTeam Team { get; set; }
        private Driver.DisplayDriver Driver { get; set; }
    
        private DropdownLineElement<DriverRole> DriverRoleLineElement { get; set; }
        private CheckboxLineElement PayingDriverLineElement { get; set; }
        private DropdownPlusMinusLineElement SponsorshipLineElement { get; set; }
        private DropdownPlusMinusLineElement SalaryLineElement { get; set; }
        private DropdownLineElement<int> StartYearLineElement { get; set; }
        private DropdownLineElement<int> EndYearLineElement { get; set; }
        private DropdownPlusMinusLineElement SigningBonusLineElement { get; set; }
        private VisualElement BonusesContainer { get; set; }
        private DropdownLineElement<BonusType> SelectBonusesLineElement { get; set; }
        /// <summary>
        /// Keyed by bonus type, so each type can be added once; Contract builds the bonus list from
        /// this dictionary.
        /// </summary>
        private Dictionary<BonusType, DropdownPlusMinusLineElement> BonusesElements { get; set; }

        public Action SaveButtonClicked { get; set; }
        public Action CancelButtonClicked { get; set; }

        /// <summary>
        /// BonusesContainer is assigned before ContractDetails runs because the paying-driver
        /// handler built there toggles it. Button handlers are not registered here; that happens in
        /// Show.
        /// </summary>
        public TeamItemContractDetailsPopup(VisualElement root, VisualElement element, Team.DisplayTeam team, Driver.DisplayDriver driver)
        {
            Panel = element;
            Team = team;
            Driver = driver;

            // The driver's name fills the Name placeholder in the translated heading.
            Panel.Q<Label>("contract-details-heading").text = translate($"{Elements.ContractDetailsTitle}").Format(new Dictionary<string, object>
            {
                ["Name"] = driver.Name
            });
        
            BonusesContainer = Panel.Q<VisualElement>("bonus-elements");

            ContractDetails();
            BonusesContent();
        
            SaveButton = Panel.Q<Button>("save-button");
            CancelButton = Panel.Q<Button>("back-button");
        }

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

        /// <summary>
        /// Save hides both the panel and its parent, while cancel hides only the panel.
        /// </summary>
        private void OnSaveButtonClicked(ClickEvent evt)
        {
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");
            RemoveCallbacks();
            SaveButtonClicked?.Invoke();
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Panel.AddToClassList("hide__display");
            CancelButtonClicked?.Invoke();
            RemoveCallbacks();
        }

        /// <summary>
        /// Example: with the box ticked and sponsorship at 50000, the result has Type PD,
        /// Sponsorship 50000, Salary 0, SigningBonus 0 and no bonuses. Unticked, it has Type Team,
        /// the salary and signing bonus values, one bonus per added row and Sponsorship 0.
        /// </summary>
        public Driver.DriverContract Contract()
        {
            var payingDriver = PayingDriverLineElement.Value;

            return new Driver.DriverContract
            {
                TeamId = Team.Id,
                DriverId = Driver.Id,
                DriverRole = DriverRoleLineElement.Value,
                Salary = payingDriver ? 0 : SalaryLineElement.Value,
                Sponsorship = payingDriver ? SponsorshipLineElement.Value : 0,
                Type = payingDriver ? ContractType.PD : ContractType.Team,
                SigningBonus = payingDriver ? 0 : SigningBonusLineElement.Value,
                YearStart = StartYearLineElement.Value,
                YearEnd = EndYearLineElement.Value,
                Bonuses = payingDriver ? new List<ContractBonus>() : BonusesElements.Select(item =>
                {
                    return new ContractBonus
                    {
                        Type = item.Key,
                        Value = item.Value.Value,
                    };
                }).ToList(),
                Conditions = new List<Driver.DriverCondition>(),
                IsRetire = false,
                Active = true,
            };
        }

        private void ContractDetails()
        {
            // A team with no championship counts as not playable, so the default role becomes
            // ReserveDriver instead of FirstDriver.
            var isChampionaship = Team.Championship?.Playable ?? false;
            var content = Panel.Q<VisualElement>("contract-details-content-container");
            
            content.Clear();
            DriverRoleLineElement = new DropdownLineElement<DriverRole>(content, translate($"{Elements.DriverRole}"));
            DriverRoleLineElement.AddValues(Enum.GetValues(typeof(DriverRole)).Cast<DriverRole>().Select(item =>
            {
                return new Tuple<DriverRole, string>(item, translateRole($"{item}"));
            }).ToList());
            DriverRoleLineElement.Value = isChampionaship ? DriverRole.FirstDriver : DriverRole.ReserveDriver;     
            
            // Value is set in the initializer before the handler below is attached, so the handler
            // does not run during setup.
            PayingDriverLineElement = new CheckboxLineElement(content, translate($"{Elements.PayingDriver}")) { Value = false };
            // The handler refers to rows created further down; it only runs on a later change,
            // after all of them exist.
            PayingDriverLineElement.ValueChanged += (value) =>
            {
                SponsorshipLineElement.Hide(!value);
                SalaryLineElement.Hide(value);
                SigningBonusLineElement.Hide(value);
                
                BonusesContainer.EnableInClassList("hide__display", value);
                
                // Ticking the box rebuilds the role list without ReserveDriver. A selected
                // ReserveDriver then moves to FirstDriver, while other roles are kept. Unticking
                // restores the full list and keeps the current role.
                var oldDriverRole = DriverRoleLineElement.Value;
            
                DriverRoleLineElement.AddValues(Enum.GetValues(typeof(DriverRole)).Cast<DriverRole>().Where(item =>
                {
                    return !value || item != DriverRole.ReserveDriver;
                }).Select(item =>
                {
                    return new Tuple<DriverRole, string>(item, translateRole($"{item}"));
                }).ToList());
            
                DriverRoleLineElement.Value = value && oldDriverRole == DriverRole.ReserveDriver ? DriverRole.FirstDriver : oldDriverRole;
            };

            // The tuple gives limits, a click step and a dropdown step; the row starts at one
            // dropdown step.
            var (min, max, clickStep, salaryStep) = ContractCalculator.MinMaxLimits();
            SalaryLineElement = new DropdownPlusMinusLineElement(content, translate($"{Elements.Salary}"))
            {
                ValueFormatter = (value) => value.BalanceFormat(),
                MinValue = min,
                MaxValue = max,
                ClickSteep = clickStep,
                Value = salaryStep
            };
            // Lists multiples of the step up to the largest one not above max. With max 1000 and
            // step 300, the list is 300, 600, 900. The step must be non-zero for the integer
            // division.
            SalaryLineElement.AddValues(Enumerable.Range(1, max / salaryStep).Select(item => item * salaryStep));

            var (sponsorshipMin, sponsorshipMax) = ContractCalculator.DriverSponsorshipCalculate(Driver);
            // The condition's Step value is applied as a percentage of the maximum sponsorship.
            // With a max of 200000 and Step 5, the step is 10000 and the click step is 500.
            var sponsorshipStep = Convert.ToInt32((sponsorshipMax / 100.0) * ContractCondition[nameof(Driver)][ConditionType.Values]["Step"]);
            var clickSponsorshipStep = Convert.ToInt32(sponsorshipStep * StepCoefficient);

            SponsorshipLineElement = new DropdownPlusMinusLineElement(content, translate($"{Elements.Sponsorship}"))
            {
                ValueFormatter = (value) => value.BalanceFormat(),
                MinValue = sponsorshipMin,
                MaxValue = sponsorshipMax,
                ClickSteep = clickSponsorshipStep,
                Value = sponsorshipMax
            };
            SponsorshipLineElement.AddValues(Enumerable.Range(1, sponsorshipMax / sponsorshipStep).Select(item => item * sponsorshipStep).ToList());
            // Hidden at first to match the unticked paying-driver box.
            SponsorshipLineElement.Hide(true);

            // Both year lists run from the current year for Duration entries. With Duration 3 and
            // current year Y, they offer Y, Y+1 and Y+2.
            var duration = Convert.ToInt32(ContractCondition[nameof(Driver)][ConditionType.Terms]["Duration"]);
            StartYearLineElement = new DropdownLineElement<int>(content, translate($"{Elements.YearStart}"));
            StartYearLineElement.AddValues(Enumerable.Range(Date.Year, duration).Select(item =>
            {
                return new Tuple<int, string>(item, $"{item}");
            }).ToList());
            StartYearLineElement.Value = Date.Year;
            // Keeps start no later than end: raising the start past the end pulls the end up to
            // it.
            StartYearLineElement.ValueChange += () =>
            {
                EndYearLineElement.Value = Math.Max(StartYearLineElement.Value, EndYearLineElement.Value);
            };
            
            EndYearLineElement = new DropdownLineElement<int>(content, translate($"{Elements.YearEnd}"));
            EndYearLineElement.AddValues(Enumerable.Range(Date.Year, duration).Select(item =>
            {
                return new Tuple<int, string>(item, $"{item}");
            }).ToList());
            EndYearLineElement.Value = Date.Year;
            // Lowering the end below the start pulls the start down to it. Both handlers set the
            // other row's value, so neither list can hold an inverted range.
            EndYearLineElement.ValueChange += () =>
            {
                StartYearLineElement.Value = Math.Min(StartYearLineElement.Value, EndYearLineElement.Value);
            };
            
            // Queries the same limits as salary separately, so the two rows get independent
            // values.
            var (signingMin, signingMax, signingClickStep, signingBonusStep) = ContractCalculator.MinMaxLimits();
            SigningBonusLineElement = new DropdownPlusMinusLineElement(content, translate($"{Elements.SigningBonus}"))
            {
                ValueFormatter = (value) => value.BalanceFormat(),
                MinValue = signingMin,
                MaxValue = signingMax,
                ClickSteep = signingClickStep,
                Value = signingBonusStep
            };
            SigningBonusLineElement.AddValues(Enumerable.Range(1, signingMax / signingBonusStep).Select(item => item * signingBonusStep));
        }

        /// <summary>
        /// The type selector lives in BonusesContainer, and each added bonus gets its own row in
        /// the separate content container.
        /// </summary>
        private void BonusesContent()
        {
            BonusesContainer.Clear();
            
            var contentContainer = Panel.Q<VisualElement>("bonuses-content-container");
            contentContainer.Clear();
            
            BonusesElements = new Dictionary<BonusType, DropdownPlusMinusLineElement>();
            SelectBonusesLineElement = new DropdownLineElement<BonusType>(BonusesContainer, translate($"{Elements.Bonuses}"));
            // The dictionary is empty here, so every bonus type is offered at first.
            SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item =>
            {
                return !BonusesElements.ContainsKey(item);
            }).Select(item =>
            {
                return new Tuple<BonusType, string>(item, translate($"{item}"));
            }).ToList());
            // Choosing a type adds a row for it, registers it, removes it from the selector list
            // and resets the selector text.
            SelectBonusesLineElement.ValueChange += () =>
            {
                var type = SelectBonusesLineElement.Value;
            
                var (min, max, clickStep, step) = ContractCalculator.MinMaxLimits();
                var bonusElement = new DropdownPlusMinusLineElement(contentContainer, translate($"{type}"))
                {
                    ValueFormatter = (value) => value.BalanceFormat(),
                    MinValue = min,
                    MaxValue = max,
                    ClickSteep = clickStep,
                    Value = step
                };
                bonusElement.AddValues(Enumerable.Range(1, max / step).Select(item => item * step));
                // Removing a row drops its type from the dictionary and rebuilds the selector
                // list, so that type can be chosen again.
                bonusElement.RemoveClick += () =>
                {
                    BonusesElements.Remove(type);
                    
                    SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item =>
                    {
                        return !BonusesElements.ContainsKey(item);
                    }).Select(item =>
                    {
                        return new Tuple<BonusType, string>(item, translate($"{item}"));
                    }).ToList());
                };
                    
                // Dictionary.Add throws on a duplicate key; rebuilding the list right after keeps
                // an added type from being offered twice.
                BonusesElements.Add(type, bonusElement);
                SelectBonusesLineElement.AddValues(Enum.GetValues(typeof(BonusType)).Cast<BonusType>().Where(item =>
                {
                    return !BonusesElements.ContainsKey(item);
                }).Select(item =>
                {
                    return new Tuple<BonusType, string>(item, translate($"{item}"));
                }).ToList());
                    
                // Resets the shown text without raising ValueChange, which would otherwise run
                // this handler again and add another row.
                SelectBonusesLineElement.SetValueWithoutNotify("Select bonus");
            };
        }

        /// <summary>
        /// Unhides the parent as well, since save hides it.
        /// </summary>
        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");
            AddCallbacks();
        }

        /// <summary>
        /// The result depends only on Date.WeekCount, using integer division; with 52 weeks it is
        /// 412977.
        /// </summary>
        private static int GetMaxValue(Team.DisplayTeam team, DriverRole role, string code)
        {
            return 21474836 / Date.WeekCount;
        }
        
        /// <summary>
        /// Same calculation as the string overload, selected when a BonusType is passed.
        /// </summary>
        private static int GetMaxValue(Team.DisplayTeam team, DriverRole role, BonusType code)
        {
            return 21474836 / Date.WeekCount;
        }
    }
}
