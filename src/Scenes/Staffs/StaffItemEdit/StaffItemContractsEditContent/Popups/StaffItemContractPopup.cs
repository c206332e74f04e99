/*
 * Drives a popup for picking one team by name search. The constructor resets the search field and
 * fills the result area with a tip label. Show unhides the panel and its parent and registers the
 * search, save and cancel handlers, which stay active until save or cancel unregisters them. A
 * search lists the matching teams as radio lines, and each line writes its team id to SelectedId.
 * Save passes that id to SaveButtonClicked only when a team is selected, and both save and cancel
 * reset the field and restore the tip.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Team;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit.StaffItemContractsEditContent.Popups
{
    public class StaffItemContractPopup
    {
        VisualElement Panel { get; set; }

        Models.Person.Staff.DisplayStaff Staff { get; set; }

        BetterTextField SearchFiled { get; set; }

        Button SearchButton { get; set; }

        VisualElement ScrollContainer { get; set; }

        Label ScrollText { get; set; }

        Button SaveButton { get; set; }

        Button CancelButton { get; set; }

        public Action<int> SaveButtonClicked { get; set; }

        /// <summary>
        /// Null means no team is chosen; save ignores clicks while it is null.
        /// </summary>
        public int? SelectedId { get; set; }

        readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("StaffContractPopup", item).LineBreaks();

        private enum Elements
        {
            SearchPlaceholder
        }

        public StaffItemContractPopup(VisualElement root, VisualElement element, Models.Person.Staff.DisplayStaff staff)
        {
            this.Panel = element;
            this.Staff = staff;
            this.SearchFiled = this.Panel.Q<BetterTextField>("text-input");
            this.SearchFiled.value = string.Empty;
            this.SearchFiled.Placeholder = this.translate(Elements.SearchPlaceholder.ToString());
            this.SearchButton = this.Panel.Q<Button>("SearchButton");
            this.ScrollContainer = this.Panel.Q<VisualElement>("scroll-container");
            this.ScrollContainer.Clear();
            this.AddLabel();
            this.SaveButton = this.Panel.Q<Button>("SaveButton");
            this.CancelButton = this.Panel.Q<Button>("CancelButton");
        }

        void AddCallbacks()
        {
            this.SearchButton.RegisterCallback<ClickEvent>(SearchButtonClick);
            this.SaveButton.RegisterCallback<ClickEvent>(this.OnSaveButtonClicked);
            this.CancelButton.RegisterCallback<ClickEvent>(this.OnCancelButtonClicked);
        }

        void RemoveCallbacks()
        {
            this.SearchButton.UnregisterCallback<ClickEvent>(SearchButtonClick);
            this.SaveButton.UnregisterCallback<ClickEvent>(this.OnSaveButtonClicked);
            this.CancelButton.UnregisterCallback<ClickEvent>(this.OnCancelButtonClicked);
        }

        public void Show()
        {
            this.Panel.parent.RemoveFromClassList("hide__display");
            this.Panel.RemoveFromClassList("hide__display");
            this.AddCallbacks();
        }

        /// <summary>
        /// Creates a new label on each call because the result area is cleared before every call.
        /// </summary>
        void AddLabel()
        {
            ScrollText = new Label(translate("TipText"));
            ScrollText.AddToClassList("text-main");
            ScrollText.AddToClassList("tip-text");
            ScrollContainer.Add(ScrollText);
        }

        void SearchButtonClick(ClickEvent evt)
        {
            // Cleared first so that a selection from an earlier result list does not carry over
            // into a new search.
            this.SelectedId = null;
            this.ScrollContainer.Clear();
            if (string.IsNullOrWhiteSpace(this.SearchFiled.value))
            {
                this.AddLabel();

                return;
            }
            
            // Keeps teams whose name contains the search text, ignoring case, and whose
            // championship is marked playable. A team with no championship is dropped, because the
            // null-conditional yields null, which does not equal true.
            foreach (var team in (App.memory.Teams.Select(item => new DisplayTeam(item.Id, null)).Where(item =>
                         item.Name.ToLower().Contains(this.SearchFiled.value.ToLower()) &&
                         item.Championship?.Playable == true)).ToList())
            {
                var radioElement = new RadioLineElement(this.ScrollContainer, team.Name);
                // Deselecting a line sets SelectedId back to null, so the value follows the line
                // toggled last.
                radioElement.Selected += value => { this.SelectedId = value ? team.Id : null; };
            }
        }

        void OnSaveButtonClicked(ClickEvent evt)
        {
            if (this.SelectedId == null)
            {
                return;
            }

            // Only the panel itself is hidden here, and the id is sent before the callbacks are
            // removed and the search area is reset.
            this.Panel.AddToClassList("hide__display");
            // The null check above guarantees that a value is present here.
            SaveButtonClicked?.Invoke(this.SelectedId!.Value);
            RemoveCallbacks();
            this.SearchFiled.value = "";
            this.ScrollContainer.Clear();
            this.AddLabel();
        }

        void OnCancelButtonClicked(ClickEvent evt)
        {
            // Cancel hides the parent container as well as the panel and raises no action.
            this.Panel.parent.AddToClassList("hide__display");
            this.Panel.AddToClassList("hide__display");
            RemoveCallbacks();
            this.SearchFiled.value = "";
            this.ScrollContainer.Clear();
            this.AddLabel();
        }
    }
}
