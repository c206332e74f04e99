/*
 * Drives the sponsor-search popup: the user types a name, searches, picks one result and saves its
 * id. The constructor clears the search field and result list and shows the tip label. Show
 * attaches the search, save and cancel callbacks, and save or cancel detaches them. SelectedId
 * holds the current pick and is cleared on every new search. Save hands that id to
 * SaveButtonClicked, while cancel resets the popup to its initial state.
 */
using System;
using System.Linq;
using ExtUI;
using UnityEngine.UIElements;
using Scenes.Elements;
using Models.Team;

namespace Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent.Popups
{
    public class TeamItemSponsorPopup
    {
        private static Memory Memory => App.memory;

        private VisualElement Panel { get; set; }

        private DisplayTeam Team { get; set; }
        
        private BetterTextField SearchFiled { get; set; }
        
        private Button SearchButton { get; set; }
        
        private VisualElement ScrollContainer { get; set; }
        
        private Label ScrollText { get; set; }

        private Button SaveButton { get; set; }

        private Button CancelButton { get; set; }

        public Action<int> SaveButtonClicked { get; set; }
        
        /// <summary>
        /// Null means no sponsor is picked. A radio result sets it when checked and clears it when
        /// unchecked.
        /// </summary>
        public int? SelectedId { get; set; }

        private readonly Func<string, string> translate = item =>
            Helpers.LangHelper.GetPhrase("TeamSponsorPopup", $"{item}").LineBreaks();
        
        public TeamItemSponsorPopup(VisualElement root, VisualElement element, DisplayTeam team)
        {
            Panel = element;
            
            Team = team;

            SearchFiled = Panel.Q<BetterTextField>("text-input");
            SearchFiled.value = string.Empty;
            SearchFiled.Placeholder = translate(nameof(Elements.SearchPlaceholder));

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
            Panel.parent.RemoveFromClassList("hide__display");
            
            Panel.RemoveFromClassList("hide__display");
            
            AddCallbacks();
        }

        /// <summary>
        /// The tip label stands in for results whenever the list is empty: at start, after a blank
        /// search, and after cancel.
        /// </summary>
        private void AddLabel()
        {
            ScrollText = new Label(translate("TipText"));
            ScrollText.AddToClassList("text-main");
            ScrollText.AddToClassList("tip-text");
            ScrollContainer.Add(ScrollText);
        }
        
        /// <summary>
        /// An empty or whitespace-only query shows the tip instead of listing every sponsor. Any
        /// other query matches sponsor names by case-insensitive substring, in the order
        /// Memory.Sponsors holds them.
        /// </summary>
        private void SearchButtonClick(ClickEvent evt)
        {
            SelectedId = null;
            
            ScrollContainer.Clear();

            if(string.IsNullOrWhiteSpace(SearchFiled.value))
            {
                AddLabel();
                
                return;
            }

            foreach (var sponsor in Memory.Sponsors.Where(item => item.Name.ToLower().Contains(SearchFiled.value.ToLower())))
            {
                var element = new RadioLineElement(ScrollContainer, sponsor.Name);
                // Each handler captures its own sponsor, so unchecking a result sets SelectedId
                // back to null.
                element.Selected += value =>
                {
                    SelectedId = !value ? null : sponsor.Id;
                };
            }
        }

        /// <summary>
        /// Does nothing until a sponsor is picked. It then hides only the panel, not its parent,
        /// and keeps the search text and results.
        /// </summary>
        private void OnSaveButtonClicked(ClickEvent evt)
        {
            if(SelectedId.HasValue is false)
                return;
            
            Panel.AddToClassList("hide__display");

            SaveButtonClicked?.Invoke(SelectedId.Value);
            
            RemoveCallbacks();
        }

        /// <summary>
        /// Hides the panel and its parent, then restores the empty field and the tip label so the
        /// next Show starts fresh.
        /// </summary>
        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Panel.parent.AddToClassList("hide__display");
            
            Panel.AddToClassList("hide__display");

            RemoveCallbacks();

            SearchFiled.value = "";

            ScrollContainer.Clear();
            
            AddLabel();
        }
        
        private enum Elements
        {
            SearchPlaceholder
        }
    }
}
