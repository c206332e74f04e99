/*
 * Builds the contract-terms popup for one supplier component and a team. The constructor puts the
 * company name in the heading, builds the form rows through ContractDetails and wires the save and
 * back buttons. Show reveals the popup and its parent and attaches the click handlers; either
 * button hides the popup, detaches them and raises SaveButtonClicked or CancelButtonClicked. The
 * caller then reads the chosen terms through Contract(), which collects the current values of the
 * rows. Which rows appear depends on the supplier type: only engine and tyre suppliers get a
 * contract-type row, and tyre suppliers get no visible year rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements;
using UnityEngine.UIElements;
using DisplayEngineCompany = Models.Suppliers.Engine.DisplayEngineCompany;
using DisplayHydraulicsCompany = Models.Suppliers.Hydraulics.DisplayHydraulicsCompany;
using DisplaySuspensionCompany = Models.Suppliers.Suspension.DisplaySuspensionCompany;
using DisplayTyreCompany = Models.Suppliers.Tyre.DisplayTyreCompany;
using DisplayGearboxCompany = Models.Suppliers.Gearbox.DisplayGearboxCompany;
using DisplayBrakesCompany = Models.Suppliers.Brakes.DisplayBrakesCompany;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.Popups
{
    public class TeamItemContractDetailsPopup
    {
        /// <summary>
        /// Looks up a phrase by key in the TeamSupplierContractDetailsPopup section, where the key
        /// is an Elements member or a ContractType name turned into text, and passes it through
        /// LineBreaks.
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamSupplierContractDetailsPopup", item).LineBreaks();

        private const double StepCoefficient = 0.05;

        /// <summary>
        /// Reads App.memory on every access, so Date and ContractCondition reflect the state held
        /// there at the moment of use.
        /// </summary>
        private static Memory Memory => App.memory;

        private static Date Date => Memory.Date;

        /// <summary>
        /// The names of these members double as phrase keys for translate.
        /// </summary>
        private enum Elements
        {
            Salary,
            Sponsorship,
            ContractType,
            ContractDetailsTitle,
            Indefinite,
            YearStart,
            YearEnd
        }

        /// Содержимое всплывающего окна
        private VisualElement Panel { get; set; }

        /// Кнопка сохранения
        private Button SaveButton { get; set; }

        /// Кнопка закрытия окна
        private Button CancelButton { get; set; }

        private DisplayTeam Team { get; set; }

        private static ConditionGroup ContractCondition => Memory.Conditions["Contract"];

        /// <summary>
        /// Plain data returned by Contract(); YearEnd is Int32.MaxValue when an engine contract was
        /// set to indefinite.
        /// </summary>
        public class SupplierContract
        {
            public int ComponentId { get; set; }
            public int TeamId { get; set; }
            public int YearStart { get; set; }
            public int YearEnd { get; set; }
            public int Salary { get; set; }
            public ContractType Type { get; set; }
        }

        private SupplierType SupplierType { get; set; }

        private int ComponentId { get; set; }

        private DropdownLineElement<ContractType> ContractTypeLineElement { get; set; }

        private DropdownPlusMinusLineElement SalaryLineElement { get; set; }

        private ValueLineElement SponsorshipLineElement { get; set; }

        private DropdownLineElement<int> StartYearLineElement { get; set; }

        private DropdownLineElement<int> EndYearLineElement { get; set; }

        /// Событие при сохранении
        public Action SaveButtonClicked { get; set; }

        /// Событие при закрытии окна
        public Action CancelButtonClicked { get; set; }

        public TeamItemContractDetailsPopup(VisualElement root, VisualElement element, DisplayTeam team, SupplierType supplierType, int componentId)
        {
            Panel = element;

            Team = team;

            this.SupplierType = supplierType;

            ComponentId = componentId;

            var title = Panel.Q<Label>("contract-details-heading");

            // The company is resolved from ComponentId according to SupplierType; a type outside
            // the six listed throws ArgumentOutOfRangeException, so the popup cannot be built for
            // it.
            title.text = translate($"{Elements.ContractDetailsTitle}").Format(new Dictionary<string, object>
            {
                ["Name"] = this.SupplierType switch
                {
                    SupplierType.Engine => new DisplayEngineCompany(ComponentId).Name,
                    SupplierType.Hydraulics => new DisplayHydraulicsCompany(ComponentId).Name,
                    SupplierType.Suspension => new DisplaySuspensionCompany(ComponentId).Name,
                    SupplierType.Gearbox => new DisplayGearboxCompany(ComponentId).Name,
                    SupplierType.Brakes => new DisplayBrakesCompany(ComponentId).Name,
                    SupplierType.Tyre => new DisplayTyreCompany(ComponentId).Name,
                    _ => throw new ArgumentOutOfRangeException()
                }
            });

            // Builds the form rows; Contract() reads them directly, so they must exist before the
            // caller asks for the result.
            ContractDetails();

            SaveButton = Panel.Q<Button>("save-button");

            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);

            CancelButton = Panel.Q<Button>("back-button");

            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        /// Добавление обработчиков
        private void AddCallbacks()
        {
            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);

            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        /// Удаление обработчиков
        private void RemoveCallbacks()
        {
            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);

            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            // Save hides the parent overlay as well as the panel, undoing both steps taken in
            // Show.
            Panel.parent.AddToClassList("hide__display"); //скрыть всплывающее окно

            Panel.AddToClassList("hide__display");

            // Detaching here pairs with AddCallbacks in Show, so each showing adds the handlers
            // that one click removes.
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
        /// Collects the chosen terms from the rows. When no contract-type row was built, which
        /// happens for suppliers other than engine or tyre, the type falls back to Client. For tyre
        /// suppliers the hidden year rows still report their initial value, the current year.
        /// </summary>
        public SupplierContract Contract() => new()
        {
            TeamId = Team.Id,
            ComponentId = ComponentId,
            Salary = SalaryLineElement.Value,
            YearStart = StartYearLineElement.Value,
            YearEnd = EndYearLineElement.Value,
            Type = ContractTypeLineElement?.Value ?? ContractType.Client
        };

        private void ContractDetails()
        {
            var container = Panel.Q<VisualElement>("contract-details-content-container");

            // Clearing first leaves only the rows built below in the container.
            container.Clear();

            // Only engine and tyre suppliers offer a choice of contract type; every ContractType
            // value is listed under its translated name, with Client selected first.
            if (SupplierType is SupplierType.Engine or SupplierType.Tyre)
            {
                ContractTypeLineElement = new DropdownLineElement<ContractType>(container, translate($"{Elements.ContractType}"));

                ContractTypeLineElement.AddValues(Enum.GetValues(typeof(ContractType)).Cast<ContractType>().Select(item => new Tuple<ContractType, string>(item, translate($"{item}"))).ToList());

                ContractTypeLineElement.Value = ContractType.Client;

                // Client contracts show the salary row and Work contracts show the sponsorship row
                // instead. The value is set before this handler is attached, and the handler uses
                // rows that are only created further down.
                ContractTypeLineElement.ValueChange += () =>
                {
                    SalaryLineElement.Hide(ContractTypeLineElement.Value != ContractType.Client);

                    SponsorshipLineElement.Hide(ContractTypeLineElement.Value != ContractType.Work);
                };
            }

            // The limits, click step and list step come from ContractCalculator; the initial
            // salary is one list step.
            var (minLimit, maxLimit, clickSteep, salaryStep) = ContractCalculator.MinMaxLimits();

            SalaryLineElement = new DropdownPlusMinusLineElement(container, translate($"{Elements.Salary}"))
            {
                ValueFormatter = value => value.BalanceFormat(),
                MinValue = minLimit,
                MaxValue = maxLimit,
                ClickSteep = clickSteep,
                Value = salaryStep
            };
            // Offers every multiple of salaryStep up to maxLimit: with maxLimit 1000 and
            // salaryStep 100 the list holds 100, 200 … 1000, ten entries, and integer division
            // drops any remainder above the last multiple.
            SalaryLineElement.AddValues(Enumerable.Range(1, maxLimit / salaryStep).Select(item => item * salaryStep));

            // Without a contract-type row the salary row stays visible, since the type then counts
            // as Client.
            SalaryLineElement.Hide((ContractTypeLineElement?.Value ?? ContractType.Client) != ContractType.Client);

            // Shows the company's sponsorship only for engine and tyre suppliers; other types show
            // zero, formatted the same way.
            SponsorshipLineElement = new ValueLineElement(container, translate($"{Elements.Sponsorship}"))
            {
                Value = (this.SupplierType switch
                {
                    SupplierType.Engine => new DisplayEngineCompany(ComponentId).Sponsorship,
                    SupplierType.Tyre => new DisplayTyreCompany(ComponentId).Sponsorship,
                    _ => 0
                }).BalanceFormat()
            };
            // When no contract-type row exists, the null value compares unequal to Work, so the
            // sponsorship row is hidden.
            SponsorshipLineElement.Hide(ContractTypeLineElement?.Value != ContractType.Work);

            // Duration from the Component terms of the Contract condition group sets how many
            // years can be picked, starting from the current year.
            var terms = Convert.ToInt32(ContractCondition["Component"][ConditionType.Terms]["Duration"]);

            StartYearLineElement = new DropdownLineElement<int>(container, translate($"{Elements.YearStart}"));

            // With a current year of 2024 and a duration of 3, the choices are 2024, 2025 and
            // 2026.
            StartYearLineElement.AddValues(Enumerable.Range(Date.Year, terms).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());

            StartYearLineElement.Value = Date.Year;

            // Keeps the end year no earlier than the start: moving the start to 2026 while the end
            // is 2024 pushes the end to 2026.
            StartYearLineElement.ValueChange += () =>
            {
                EndYearLineElement.Value = Math.Max(StartYearLineElement.Value, EndYearLineElement.Value);
            };

            // Tyre suppliers get no visible year rows.
            StartYearLineElement.Hide(SupplierType is SupplierType.Tyre);

            EndYearLineElement = new DropdownLineElement<int>(container, translate($"{Elements.YearEnd}"));

            var range = Enumerable.Range(Date.Year, terms).Select(item => new Tuple<int, string>(item, $"{item}")).ToList();

            if (SupplierType is SupplierType.Engine)
            {
                // Engine contracts may be indefinite, stored as Int32.MaxValue;
                // TeamItemSupplierElement shows that value as the Indefinite phrase.
                range.Add(new Tuple<int, string>(Int32.MaxValue, translate($"{Elements.Indefinite}")));
            }

            EndYearLineElement.AddValues(range);

            EndYearLineElement.Value = Date.Year;

            EndYearLineElement.ValueChange += () =>
            {
                // Mirror of the start-year rule: an earlier end pulls the start back. Choosing
                // indefinite leaves the start unchanged, because Int32.MaxValue is never the
                // smaller value.
                StartYearLineElement.Value = Math.Min(StartYearLineElement.Value, EndYearLineElement.Value);
            };

            EndYearLineElement.Hide(SupplierType is SupplierType.Tyre);
        }

        public void Show()
        {
            // Both the parent overlay and the panel are unhidden, and the handlers are attached
            // for this showing.
            Panel.parent.RemoveFromClassList("hide__display");

            Panel.RemoveFromClassList("hide__display");

            AddCallbacks();
        }

        private static int GetMaxValue(DisplayTeam team, string code, SupplierType supplierType)
        {
            return 21474836;
        }
    }
}
