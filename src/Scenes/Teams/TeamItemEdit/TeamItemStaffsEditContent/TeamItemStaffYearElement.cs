/*
 * Draws one year row whose indicators show, for every staff role, whether the team's staffing for
 * that year holds. The row builds its own team view for the given year and colours each role's
 * indicator in Update, which can be called again after contracts change. A role is green with
 * exactly one contract whose staff member has no other team's contract covering the year, red when
 * it has contracts that fail that test, and uncoloured when it has none.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Person.Staff;
using ExtUI;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent
{
  public class TeamItemStaffYearElement
  {    
    private VisualTreeAsset templatePrefab;
    
    private static Memory Memory => App.memory;
    private static string Template => "Teams/line-teams-drivers-year-block";
    private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

    private VisualElement Panel { get; set; }
    private Label YearLabel { get; set; }
    private DisplayTeam Team { get; set; }

    public TeamItemStaffYearElement(VisualElement root, VisualElement container, int year , DisplayTeam team)
    {
      Panel = TemplatePrefab.CloneTree();

      YearLabel = Panel.Q<Label>("line-teams-pilots-block-value");
      YearLabel.text = $"{year}";

      // A fresh team view for this year, so StaffContracts below lists only contracts for that
      // year.
      Team = new DisplayTeam(team.Id, year);

      Update();  

      container.Add(Panel);
    }

    public void Update()
    {
      // Contracts are grouped by their staff member's role id, with one list per role.
      var groups = Team.StaffContracts.GroupBy(item => item.Staff.StaffRole.Id).ToDictionary(item => item.Key, item => item.Select(it => it).ToList());

      // The dictionary maps each role id to itself, so id and role hold the same value and name
      // the "indicator-{id}" element.
      foreach (var (id , role) in Memory.StaffRoles.ToDictionary(item => item.Id , item => item.Id))
      {
        var positionIndicator = Panel.Q<VisualElement>($"indicator-{id}");
        // When a role has no contracts the lookup fails and contracts is null, which CheckContract
        // treats as an empty list.
        var hasStaff = groups.TryGetValue(role, out var contracts);
        var staffChecked = CheckContract(contracts);
        positionIndicator.EnableInClassList("filled-green", hasStaff && staffChecked);
        positionIndicator.EnableInClassList("filled-red", hasStaff && !staffChecked);
      }       
    }
    
    private bool CheckContract(List<DisplayStaffContract> contracts)
    {
      contracts ??= new List<DisplayStaffContract>();
      // Two or more contracts for one role fail the check, so the role shows red rather than
      // green.
      if (contracts.Count != 1) return false;
      var contract = contracts.First();
      // Fails when the same staff member also has a contract with another team whose start and end
      // years bracket this year, tested with IsBetween.
      return !Memory.StaffContracts.Any(item => item.StaffId == contract.Staff.Id && item.TeamId != contract.Team.Id && Team.Year.IsBetween(item.YearStart, item.YearEnd));
    }
  }
}
