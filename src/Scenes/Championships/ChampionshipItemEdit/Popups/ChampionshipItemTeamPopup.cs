/*
 * Shows a modal popup for choosing one team for a championship and passes the chosen team id to
 * SaveButtonClicked. The constructor only binds the elements and builds the dropdown line. Show
 * fills the dropdown with teams that have no TeamChampionships entry in the championship's year,
 * clears the selection, unhides the panel and its parent, and registers the button handlers. Close
 * reverses the last two steps, so the buttons only respond between Show and Close.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Team;
using Models.Weekend;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit.Popups
{
    public class ChampionshipItemTeamPopup
    {
        private enum Elements
        {
            Team
        }

        private VisualElement Panel { get; set; }

        private DisplayChampionship Championship { get; set; }

        private DropdownLineElement<int> Team { get; set; }

        private Button SaveButton { get; set; }

        private Button CancelButton { get; set; }

        public Action<int> SaveButtonClicked { get; set; }

        /// <summary>
        /// Looks up each label in the ChampionshipTeamPopup phrase group and applies LineBreaks to
        /// it.
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("ChampionshipTeamPopup", item).LineBreaks();

        public ChampionshipItemTeamPopup(VisualElement root, VisualElement element, DisplayChampionship championship)
        {
            Panel = element;
            Championship = championship;
            var lines = Panel.Q<VisualElement>("popup-lines");
            lines.Clear();
            Team = new DropdownLineElement<int>(lines, translate($"{Elements.Team}"));

            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
        }

        public void Show()
        {
            // Collects the ids of teams already tied to a championship in the same year, so the
            // list never offers a team that is taken that season.
            var teamsBusy = App.memory.TeamChampionships.Where(item => item.Year == Championship.Year).Select(item => item.TeamId).ToList();
            Team.AddValues(App.memory.AllTeams.Where(item => !teamsBusy.Contains(item.Id))
                .Select(item => new Tuple<int, string>(item.Id, new DisplayTeam(item.Id).Name)).ToList());
            // Clearing the shown text makes Team.Value return 0 until the user picks a team,
            // because no label matches an empty selection.
            Team.SetValueWithoutNotify(null);

            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");
            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void Close()
        {
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");
            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            // A value of 0 means nothing is selected (see Show), so Save does nothing and the
            // popup stays open.
            if (Team.Value == 0)
                return;

            // Closes before invoking, so the listener sees the popup already hidden and its
            // handlers unregistered.
            Close();
            SaveButtonClicked?.Invoke(Team.Value);
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Close();
        }
    }
}
