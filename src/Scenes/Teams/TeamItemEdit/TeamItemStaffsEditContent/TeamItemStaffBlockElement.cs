/*
 * Renders one titled block per staff role, listing that role's contracts as rows. Each row's
 * remove click deletes matching contracts from memory, detaches the row and calls UpdateIndicators
 * so the owner can refresh dependent displays.
 */
using System;
using System.Collections.Generic;
using Models.Person.Staff;
using Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent.Popups;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent
{
  public class TeamItemStaffBlockElement
  {
    private VisualTreeAsset templatePrefab;
    
    private static string Template => "Teams/tab-teams-staff-block";
    /// <summary>
    /// The template is loaded from Resources on first use and cached for this instance.
    /// </summary>
    private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
    private static Memory Memory => App.memory;

    public VisualElement Panel { get; set; }
    private Label TitleElement { get; set; }
    public Action UpdateIndicators { get; set; }

    public TeamItemStaffBlockElement(VisualElement root, VisualElement container , DisplayStaffRole staffRole , List<DisplayStaffContract> contracts)
    {
      Panel = TemplatePrefab.CloneTree();

      TitleElement = Panel.Q<Label>("tab-teams-staff-block-heading");
      TitleElement.text = staffRole.Name;

      var content = Panel.Q<VisualElement>("tab-teams-staff-block-content");
      content.Clear();

      foreach (var contract in contracts)
      {     
        var element = new TeamItemStaffElement(root, content , contract);

        element.RemoveClick += () =>
        {
          // Removes every contract in memory whose id matches, not just the first, before the row
          // is detached.
          Memory.StaffContracts.RemoveAll(item => item.Id == contract.Id);
          element.Panel.RemoveFromHierarchy();          
          UpdateIndicators?.Invoke();
        };
      }

      container.Add(Panel);
    }
  }
}
