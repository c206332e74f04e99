/*
 * A popup for adding a race weekend to a championship calendar. The constructor fills popup-lines
 * with three dropdowns: tracks by id and country, the weeks not yet used by the championship's
 * events, and event types defaulting to Race. Show unhides the panel and its parent and hooks the
 * two buttons; Close undoes both, so the click callbacks stay attached only while the popup is
 * shown. Save hands the track id, week and type to SaveButtonClicked.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Weekend;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit.Popups
{
    public class ChampionshipItemCalendarRaceWeekendPopup
    {
        private enum Elements
        {
            Track,
            Week,
            Type
        }

        private VisualElement Panel { get; set; }

        private DropdownLineElement<int> Track { get; set; }

        private DropdownLineElement<int> Week { get; set; }

        private DropdownLineElement<int> Type { get; set; }

        private Button SaveButton { get; set; }

        private Button CancelButton { get; set; }

        public Action<int, int, int> SaveButtonClicked { get; set; }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("ChampionshipCalendarPopup", item).LineBreaks();

        public ChampionshipItemCalendarRaceWeekendPopup(VisualElement root, VisualElement element, DisplayChampionship championship)
        {
            Panel = element;
            var lines = Panel.Q<VisualElement>("popup-lines");
            // Clearing first leaves the lines holding only the three dropdowns built below.
            lines.Clear();

            Track = new DropdownLineElement<int>(lines, translate($"{Elements.Track}"));
            Track.AddValues(App.memory.Tracks.Select(item => new Tuple<int, string>(item.Id, item.Country)).ToList());

            var weeksBusy = championship.Events.Select(item => item.Date.Week).ToList();
            Week = new DropdownLineElement<int>(lines, translate($"{Elements.Week}"));
            // Weeks 1 to Date.WeekCount less the busy ones: with events in weeks 3 and 5, neither
            // week is offered; a week used twice is dropped once all the same.
            Week.AddValues(Enumerable.Range(1, Date.WeekCount).Except(weeksBusy).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());

            Type = new DropdownLineElement<int>(lines, translate($"{Elements.Type}"));
            Type.AddValues(Enum.GetValues(typeof(RaceEventType)).Cast<RaceEventType>().Select(item => new Tuple<int, string>((int)item, $"{item}")).ToList());
            // Race is preselected, so only track and week need a choice.
            Type.Value = (int)RaceEventType.Race;

            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
        }

        public void Show()
        {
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
            // A Value of 0 for track or week counts as no choice; the popup stays open and nothing
            // is sent.
            if (Track.Value == 0 || Week.Value == 0)
                return;

            // Closing first hides the panel and unhooks both buttons before the caller's callback
            // runs.
            Close();
            SaveButtonClicked?.Invoke(Track.Value, Week.Value, Type.Value);
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Close();
        }
    }
}
