/*
 * Draws one contract row from a template, showing the staff name, the skill values and the
 * contract years, and adds it to the given container. Its remove button only raises RemoveClick,
 * leaving the owner to delete the contract and the row.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Person.Staff;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent
{
  public class TeamItemStaffElement
  {
    private VisualTreeAsset templatePrefab;
    
    private static string Template => "Teams/line-teams-drivers";
    private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));

    public VisualElement Panel { get; set; }
    private Label NameElement { get; set; }
    private Label SkillsElement { get; set; }
    private Label DurationElement { get; set; }
    private Button RemoveButton { get; set; }

    public Action RemoveClick { get; set; }

    public TeamItemStaffElement(VisualElement root, VisualElement container , DisplayStaffContract contract)
    {
      Panel = TemplatePrefab.CloneTree();

      NameElement = Panel.Q<Label>("line-teams-drivers-value-1");
      NameElement.text = contract.Staff.Name;

      SkillsElement = Panel.Q<Label>("line-teams-drivers-value-2");
      // Skill values are joined with "/" in the order StaffSkills returns them, e.g. 3, 5 and 2
      // become "3/5/2".
      SkillsElement.text = string.Join("/" , contract.Staff.StaffSkills.Select(item => item.Value.Value));

      DurationElement = Panel.Q<Label>("line-teams-drivers-value-3");
      // The start and end years are turned into display text by FormatInterval.
      DurationElement.text = new Pair<int, int>(contract.YearStart , contract.YearEnd).FormatInterval();

      RemoveButton = Panel.Q<Button>("cancel-button");
      // The row does not remove anything itself, and with no RemoveClick handler set the click has
      // no effect.
      RemoveButton.RegisterCallback<ClickEvent>(_ =>
      {
        RemoveClick?.Invoke();
      });

      container.Add(Panel);
    }   
  }
}
