/*
 * Runs the popup that searches staff by name within one role and picks a single person to add to a
 * team. Show reveals the panel and registers the search, save and cancel handlers. A search
 * rebuilds the result list as radio rows, each of which sets or clears SelectedId. Save passes the
 * chosen id to SaveButtonClicked, and both Save and Cancel unregister the handlers and reset the
 * search box and list to the tip text.
 */
using System;
using System.Linq;
using Helpers;
using ExtUI;
using Models.Person.Staff;
using Models.Team;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent.Popups
{
  public class TeamItemStaffPopup
  {
    private VisualElement Panel { get; set; }
    private DisplayTeam Team { get; set; }
    
    private BetterTextField SearchFiled { get; set; }
    private Button SearchButton { get; set; }
    private VisualElement ScrollContainer { get; set; }

    private Label ScrollText { get; set; }

    private Button SaveButton { get; set; }
    private Button CancelButton { get; set; }
    
    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamStaffPopup" , item).LineBreaks();
    
    public Action<int> SaveButtonClicked { get; set; }
    public int RoleId { get; set; }
    /// <summary>
    /// Null means no row is chosen, and Save does nothing while it stays null.
    /// </summary>
    public int? SelectedId { get; set; }
    
    public TeamItemStaffPopup(VisualElement root , VisualElement element, DisplayTeam team , int roleId)
    {
      Panel = element;
      Team = team;
      
      RoleId = roleId;

      SearchFiled = Panel.Q<BetterTextField>("text-input");
      SearchFiled.value = string.Empty;
      SearchFiled.Placeholder = translate($"{Elements.SearchPlaceholder}");
      
      SearchButton = Panel.Q<Button>("SearchButton");
      
      ScrollContainer = Panel.Q<VisualElement>("scroll-container");
      ScrollContainer.Clear();
      // Starts the list with the tip label instead of results.
      AddLabel();

      SaveButton = Panel.Q<Button>("SaveButton");
      CancelButton = Panel.Q<Button>("CancelButton");
    }

    enum Elements
    {
      SearchPlaceholder
    }

    private void AddCallbacks()
    {
      SearchButton.RegisterCallback<ClickEvent>(SearchButtonClick);
      SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);
      CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
    }

    private void RemoveCallbacks()
    {
      SearchButton.UnregisterCallback<ClickEvent>(SearchButtonClick);
      SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);
      CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
    }

    public void Show()
    {
      Panel.parent.RemoveFromClassList("hide__display");
      Panel.RemoveFromClassList("hide__display");
      AddCallbacks();
    }

    private void AddLabel()
    {
      ScrollText = new Label(translate($"TipText"));
      ScrollText.AddToClassList("text-main");
      ScrollText.AddToClassList("tip-text");
      ScrollContainer.Add(ScrollText);
    }
    
    private void SearchButtonClick(ClickEvent evt)
    {
      // The old radio rows are about to be removed, so any earlier choice no longer matches a
      // visible row.
      SelectedId = null;
      ScrollContainer.Clear();
      // A blank or whitespace-only query shows the tip again instead of listing every staff
      // member.
      if (string.IsNullOrWhiteSpace(SearchFiled.value))
      {
        AddLabel();
        return;
      }

      // Matches are a case-insensitive substring of the name and must hold the popup's role, and a
      // DisplayStaff is built for every staff entry in memory before filtering.
      foreach (var staff in App.memory.Staffs.Select(item => new DisplayStaff(item.Id)).Where(item => item.Name.ToLower().Contains(SearchFiled.value.ToLower()) && item.StaffRole.Id == RoleId).ToList())
      {       
        var element = new RadioLineElement(ScrollContainer , staff.Name);
        // Deselecting a row sets the choice back to null.
        element.Selected += value => { SelectedId = value ? staff.Id : null; };
      }
    }

    private void OnSaveButtonClicked(ClickEvent evt)
    {
      // With nothing chosen the click is ignored, the panel stays open and the handlers stay
      // registered.
      if (SelectedId == null) return;
      Panel.AddToClassList("hide__display");
      SaveButtonClicked?.Invoke(SelectedId.Value);
      RemoveCallbacks();
      SearchFiled.value = "";
      ScrollContainer.Clear();
      AddLabel();
    }

    private void OnCancelButtonClicked(ClickEvent evt)
    {
      // Cancel also hides the parent container, which Save does not.
      Panel.parent.AddToClassList("hide__display");
      Panel.AddToClassList("hide__display");
      RemoveCallbacks();
      SearchFiled.value = "";
      ScrollContainer.Clear();
      AddLabel();
    }
  }
}
