/*
 * Drives a modal form for entering one season of statistics for a driver. The constructor clears
 * the form's content container and fills it with a year input, championship and team dropdowns,
 * and integer inputs for the counts, each with a default value. Show makes the panel and its
 * parent visible and registers the Save and Cancel click handlers. Either handler hides both
 * elements again, raises its public action and unregisters the handlers. The buttons therefore
 * respond only between a Show and the first Save or Cancel click that follows it.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Person.Driver;
using Models.Team;
using Models.Weekend;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemStatsEditContent
{
    public class DriverItemStatPopup
    {
        private static Memory Memory => App.memory;

        private DisplayDriver Driver { get; set; }
        /// <summary>
        /// Each enum name is passed to translate as the phrase key for its row label.
        /// </summary>
        private enum Elements { Year, Championship, Team, Races, Poles, Wins, Podiums, Points, Position, BestLaps }

        private VisualElement Panel { get; set; }

        private IntegerInputLineElement YearElement { get; set; }
        private DropdownLineElement<int> ChampionshipElement { get; set; }
        private DropdownLineElement<int> TeamElement { get; set; }
        private IntegerInputLineElement RacesElement { get; set; }
        private IntegerInputLineElement PolesElement { get; set; }
        private IntegerInputLineElement WinsElement { get; set; }
        private IntegerInputLineElement PodiumsElement { get; set; }
        private IntegerInputLineElement PointsElement { get; set; }
        private IntegerInputLineElement PositionElement { get; set; }
        private IntegerInputLineElement BestLapsElement { get; set; }

        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }

        public Action<DriverStat> SaveButtonClicked { get; set; }
        public Action CancelButtonClicked { get; set; }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("DriverStatsPopup", item).LineBreaks();

        public DriverItemStatPopup(VisualElement root, VisualElement element, DisplayDriver driver)
        {
            Driver = driver;
            Panel = element;

            var content = Panel.Q<VisualElement>("contract-details-content-container");
            // Clearing first stops rows from piling up if a popup is built again on the same
            // element.
            content.Clear();

            // Year defaults to the year before the in-game date, which is also set as MaxValue.
            // With memory's date in year N, both Value and MaxValue are N - 1.
            YearElement = new IntegerInputLineElement(content, translate($"{Elements.Year}")) { Value = App.memory.Date.Year - 1, MaxValue = App.memory.Date.Year - 1 };
            ChampionshipElement = new DropdownLineElement<int>(content, translate($"{Elements.Championship}"));
            ChampionshipElement.AddValues(Memory.Championships.Select(item => new Tuple<int, string>(item.Id, item.Name)).ToList());
            // Both dropdowns start with the entry whose id is 1 selected.
            ChampionshipElement.Value = 1;
            TeamElement = new DropdownLineElement<int>(content, translate($"{Elements.Team}"));
            // Team labels are taken from DisplayTeam's Name rather than from the raw team record.
            TeamElement.AddValues(Memory.AllTeams.Select(item => new Tuple<int, string>(item.Id, new DisplayTeam(item.Id).Name)).ToList());
            TeamElement.Value = 1;
            RacesElement = new IntegerInputLineElement(content, translate($"{Elements.Races}")) { Value = 0 };
            PolesElement = new IntegerInputLineElement(content, translate($"{Elements.Poles}")) { Value = 0 };
            WinsElement = new IntegerInputLineElement(content, translate($"{Elements.Wins}")) { Value = 0 };
            PodiumsElement = new IntegerInputLineElement(content, translate($"{Elements.Podiums}")) { Value = 0 };
            PointsElement = new IntegerInputLineElement(content, translate($"{Elements.Points}")) { Value = 0 };
            PositionElement = new IntegerInputLineElement(content, translate($"{Elements.Position}")) { Value = 0 };
            BestLapsElement = new IntegerInputLineElement(content, translate($"{Elements.BestLaps}")) { Value = 0 };

            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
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
            // The parent is hidden along with the panel because Show made both of them visible.
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");

            // The DriverStat is built from the inputs' values at the moment of the click. This
            // class does not keep it; it only passes it to SaveButtonClicked.
            SaveButtonClicked?.Invoke(new DriverStat
            {
                DriverId = Driver.Id,
                TeamId = TeamElement.Value,
                Year = YearElement.Value,
                ChampionshipId = ChampionshipElement.Value,
                Races = RacesElement.Value,
                Poles = PolesElement.Value,
                Wins = WinsElement.Value,
                Podiums = PodiumsElement.Value,
                Points = PointsElement.Value,
                Position = PositionElement.Value,
                BestLaps = BestLapsElement.Value
            });

            // Unregistering ends this Show cycle. A later Show registers the handlers again, so
            // each cycle starts with one registration per button.
            RemoveCallbacks();
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");

            CancelButtonClicked?.Invoke();

            RemoveCallbacks();
        }

        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");

            AddCallbacks();
        }
    }
}
