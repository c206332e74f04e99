/*
 * Drives a team-picker popup inside an existing element: a search filters App.memory.AllTeams by
 * name and lists the matches as radio lines, a selected line stores its team id in SelectedId, and
 * Save hands that id to SaveButtonClicked. The constructor only looks up the parts and shows a tip
 * label; button callbacks are registered in Show and removed on save or cancel, so Show must run
 * every time the popup opens. Closing clears the search and restores the tip for the next opening.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Person.Driver;
using Models.Team;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent.Popups
{
    public class DriverItemContractPopup
    {
        private enum Elements
        {
            SearchPlaceholder
        }
        
        private VisualElement Panel { get; set; }
        
        private DisplayDriver Driver { get; set; }
        
        private BetterTextField SearchFiled { get; set; }
        
        private Button SearchButton { get; set; }
        private VisualElement ScrollContainer { get; set; }
        private Label ScrollText { get; set; }
        
        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }
        public Action<int> SaveButtonClicked { get; set; }
        public int? SelectedId { get; set; }

        private readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("DriverContractPopup", item).LineBreaks();

        public DriverItemContractPopup(VisualElement root, VisualElement element, DisplayDriver driver)
        {
            Panel = element;
            Driver = driver;
            
            SearchFiled = Panel.Q<BetterTextField>("text-input");
            SearchFiled.value = string.Empty;
            SearchFiled.Placeholder = translate($"{Elements.SearchPlaceholder}");
            
            SearchButton = Panel.Q<Button>("SearchButton");

            ScrollContainer = Panel.Q<VisualElement>("scroll-container");
            ScrollContainer.Clear();
            
            AddLabel();
            
            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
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
            // Both the panel and its parent carry hide__display, so both have to be revealed.
            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");
            AddCallbacks();
        }

        private void AddLabel()
        {
            ScrollText = new Label(translate("TipText"));
            ScrollText.AddToClassList("text-main");
            ScrollText.AddToClassList("tip-text");
            
            ScrollContainer.Add(ScrollText);
        }

        private void SearchButtonClick(ClickEvent evt)
        {
            // Clears the previous selection first, because the old radio lines are removed and
            // their id must not be saved.
            SelectedId = null;
            ScrollContainer.Clear();
            
            if (string.IsNullOrWhiteSpace(SearchFiled.value))
            {
                AddLabel();
                return;
            }

            // Case-insensitive substring match on team names; with no match the list stays empty
            // and Save has no effect because SelectedId stays null.
            foreach (var team in 
                     App.memory.AllTeams.Select(item => new DisplayTeam(item.Id))
                             .Where(item => item.Name.ToLower().Contains(SearchFiled.value.ToLower())).ToList())
            {
                var Line = new RadioLineElement(ScrollContainer, team.Name);
                
                // Selecting a line stores its team id; a deselection event sets SelectedId back to
                // null.
                Line.Selected += value => SelectedId = value ? team.Id : null;
            }
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            // Without a selection Save does nothing and the popup stays open.
            if (SelectedId == null)
            {
                return;
            }
            
            Panel.AddToClassList("hide__display");
            RemoveCallbacks();

            // The callback runs after the click callbacks are removed, so a handler that reopens
            // the popup through Show registers them afresh.
            SaveButtonClicked?.Invoke(SelectedId.Value);
            
            SearchFiled.value = "";
            ScrollContainer.Clear();
            AddLabel();
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");
            RemoveCallbacks();
            
            SearchFiled.value = "";
            ScrollContainer.Clear();
            AddLabel();
        }
    }
}
