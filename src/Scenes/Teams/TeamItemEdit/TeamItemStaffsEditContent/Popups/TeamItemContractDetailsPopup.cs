/*
 * Builds and runs the popup that sets a contract's terms when a staff member is signed to a team.
 * The constructor fills the title and four input rows from the game memory, then finds the two
 * buttons. Show reveals the panel and registers the click handlers, and either button's handler
 * hides the panel and unregisters them again, so each Show pairs with one click. Callers read the
 * result through Contract and react through the SaveButtonClicked or CancelButtonClicked actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models;
using Models.Person.Staff;
using Models.Team;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent.Popups
{
  public class TeamItemContractDetailsPopup
  {
    private static Memory Memory => App.memory;
    private static Date Date => Memory.Date;
    private static ConditionGroup ContractCondition => Memory.Conditions["Contract"];

    private VisualElement Panel { get; set; }
    private Button SaveButton { get; set; }
    private Button CancelButton { get; set; }

    private DisplayTeam Team { get; set; }
    private DisplayStaff Staff { get; set; }
    private DropdownPlusMinusLineElement SalaryLineElement { get; set; }
    private DropdownLineElement<int> StartYearLineElement { get; set; }
    private DropdownLineElement<int> EndYearLineElement { get; set; }
    private DropdownPlusMinusLineElement SigningBonusLineElement { get; set; }
    
    private const double StepCoefficient = .05;

    public Action SaveButtonClicked { get; set; }
    public Action CancelButtonClicked { get; set; }

    /// <summary>
    /// Phrases are looked up in the "TeamStaffContractDetailsPopup" section, keyed by an Elements
    /// member name, with line breaks applied.
    /// </summary>
    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamStaffContractDetailsPopup", item).LineBreaks();

    public TeamItemContractDetailsPopup(VisualElement root, VisualElement element, DisplayTeam team , DisplayStaff staff)
    {
      Panel = element;
      
      Team = team;
      Staff = staff;

      var title = Panel.Q<Label>("contract-details-heading");
      // The "Name" placeholder in the translated title is replaced with the staff member's name.
      title.text = translate($"{Elements.ContractDetailsTitle}").Format(new Dictionary<string, object>() {{"Name" , Staff.Name}});

      ContractDetails();
      
      SaveButton = Panel.Q<Button>("save-button");
      CancelButton = Panel.Q<Button>("back-button");
    }
    
    private enum Elements
    {
      Salary,
      YearStart,
      YearEnd,
      SigningBonus,
      ContractDetailsTitle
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
    
    private void OnSaveButtonClicked(ClickEvent evt)
    {
      // Save hides the parent container as well as the panel, while Cancel hides only the panel.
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
    /// Builds a new contract from whatever the four rows hold at call time, so it should be read
    /// after Save rather than before Show.
    /// </summary>
    public StaffContract Contract()
    {
      return new StaffContract()
      {
        TeamId = Team.Id,
        StaffId = Staff.Id,
        Salary = SalaryLineElement.Value,
        SigningBonus = SigningBonusLineElement.Value,
        YearStart = StartYearLineElement.Value,
        YearEnd = EndYearLineElement.Value,
        IsRetire = false,
        IsLeader = true,
        Active = true
      };
    }

    private void ContractDetails()
    {
      var container = Panel.Q<VisualElement>("contract-details-content-container");
      container.Clear();
      
      //Salary
      var (salaryMin, salaryMax, salaryClickStep, salaryStep) = ContractCalculator.MinMaxLimits();
      // Limits come from ContractCalculator, and the row starts at one step instead of at the
      // minimum.
      SalaryLineElement = new DropdownPlusMinusLineElement(container, translate($"{Elements.Salary}")) {ValueFormatter = value => value.BalanceFormat(true), MinValue = salaryMin, MaxValue = salaryMax, ClickSteep = salaryClickStep, Value = salaryStep};
      // Dropdown entries are whole multiples of the step up to the max; with max 1000 and step 100
      // they are 100, 200 … 1000, and integer division drops any remainder above the last
      // multiple.
      SalaryLineElement.AddValues(Enumerable.Range(1, salaryMax / salaryStep).Select(item => item * salaryStep));
      
      //Start
      var durationMax = Convert.ToInt32((double)ContractCondition["Staff"][ConditionType.Terms]["Duration"]);

      StartYearLineElement = new DropdownLineElement<int>(container, translate($"{Elements.YearStart}"));
      // Offers durationMax consecutive years starting at the current year, e.g. year 2024 with
      // duration 3 gives 2024, 2025, 2026.
      StartYearLineElement.AddValues(Enumerable.Range(Date.Year, durationMax).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());
      StartYearLineElement.Value = Date.Year;
      // Moving the start year past the end drags the end up with it, so the end is never earlier
      // than the start.
      StartYearLineElement.ValueChange += () => { EndYearLineElement.Value = Math.Max(StartYearLineElement.Value, EndYearLineElement.Value); };
      
      //End
      EndYearLineElement = new DropdownLineElement<int>(container, translate($"{Elements.YearEnd}"));
      EndYearLineElement.AddValues(Enumerable.Range(Date.Year, durationMax).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());
      EndYearLineElement.Value = Date.Year;
      // The mirror rule: moving the end before the start pulls the start down to match.
      EndYearLineElement.ValueChange += () => { StartYearLineElement.Value = Math.Min(StartYearLineElement.Value, EndYearLineElement.Value); };

      
      //SigningBonus
      var (signingBonusMin, signingBonusMax, signingBonusClickStep, signingBonusStep) = ContractCalculator.MinMaxLimits();
      // The signing bonus uses the same calculator limits and step list as the salary.
      SigningBonusLineElement = new DropdownPlusMinusLineElement(container, translate($"{Elements.SigningBonus}")) {ValueFormatter = value => value.BalanceFormat(true), MinValue = signingBonusMin, MaxValue = signingBonusMax, ClickSteep = signingBonusClickStep, Value = signingBonusStep};
      SigningBonusLineElement.AddValues(Enumerable.Range(1, signingBonusMax / signingBonusStep).Select(item => item * signingBonusStep));
    }

    public void Show()
    {
      Panel.parent.RemoveFromClassList("hide__display");
      Panel.RemoveFromClassList("hide__display");
      AddCallbacks();
    }

    private static int GetMaxValue(DisplayTeam team, string code) => 21474836;

  }
}
