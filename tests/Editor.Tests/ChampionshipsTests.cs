/*
 * Drives the Championships screen of the editor through its UI elements and checks both what the
 * screen shows and what it writes to the in-memory database. The constructor builds the starting
 * database and opens the screen, and each test then clicks buttons, sets field values and selects
 * radio rows through the helpers, which find elements by name in depth-first order. Assertions
 * read App.memory for stored records and label texts for what is displayed. Many expected counts
 * rest on the seed data: 19 events per championship, 38 in all, and 13 team entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.RaceEvent;
using Models.Team;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from the constructor's
    /// database and a freshly opened screen.
    /// </summary>
    public class ChampionshipsTests : ScreenTests
    {
        /// <summary>
        /// Indexed by team id minus one, so team 14 is "Cyan", the only team given no championship
        /// entry.
        /// </summary>
        private static readonly string[] TeamNames = { "Red", "Blue", "Green", "Yellow", "Black", "White", "Orange", "Purple", "Grey", "Pink", "Silver", "Gold", "Bronze", "Cyan" };

        /// <summary>Starts the editor on a database of two championships and opens Championships from the left menu:
        /// Formula One (playable, teams 1..10), Formula Two (teams 11..13, their drivers, stats and a past season of team 12); team 14 races nowhere.
        /// Each has 3 tests and 16 races this year; Formula Two's first two races are stored out of date order.</summary>
        public ChampionshipsTests()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            // Laps is 50 + id, so Japan (id 3) has 53 laps, the value the calendar test expects on
            // a new Japan event.
            foreach (var (id, code, country) in new[] { (1, "ITA", "Italy"), (2, "GBR", "Great Britain"), (3, "JPN", "Japan") })
                memory.Tracks.Add(new Track { Id = id, Shortcode = code, Country = country, Laps = 50 + id });
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula One", Reputation = 10, Playable = true, InInterface = true, DriversOnTrackPerTeam = 2, MaxAge = 45 });
            memory.Championships.Add(new Championship { Id = 2, Name = "Formula Two", Reputation = 6, Simulated = true, DriversOnTrackPerTeam = 2, MaxAge = 30,
                GrowthReputationDrivers = new Dictionary<string, double> { { "Top15", 0.5 }, { "Top10", 1 }, { "Top3", 2 }, { "Top1", 3 }, { "Qualify1", 1.5 }, { "Champion", 5 } } });
            for (int id = 1; id <= 14; id++)
            {
                memory.AllTeams.Add(new Team { Id = id, TeamHistories = new List<TeamHistory> { new TeamHistory { Name = TeamNames[id - 1], YearStart = 2000, YearEnd = 2100 } } });
                memory.StaffContracts.Add(new StaffContract { Id = id, TeamId = id, Active = true, YearStart = 2024, YearEnd = 2025 });
                if (id == 14) continue;
                // Formula One teams 1..10 rank by id among 10, Formula Two teams 11..13 rank 1..3
                // among 3, so the reputation (count - rank + 1) * 10 gives team 1 → 100, team 11 →
                // 30, team 12 → 20 and team 13 → 10.
                int champId = id <= 10 ? 1 : 2, rank = id <= 10 ? id : id - 10, count = id <= 10 ? 10 : 3;
                memory.AllTeams[id - 1].NewReputation = new ParameterValue((count - rank + 1) * 10);
                memory.TeamChampionships.Add(new TeamChampionship { Id = id, TeamId = id, ChampId = champId, Year = 2024 });
            }
            for (int id = 1; id <= 8; id++)
            {
                // Integer division pairs the drivers: 1,2 → team 11; 3,4 → 12; 5,6 → 13; 7,8 → 14.
                // Drivers 7 and 8 get contracts but no championship entry or stats.
                int teamId = 10 + (id + 1) / 2;
                memory.Drivers.Add(new Driver { Id = id, Name = $"Driver {id}" });
                memory.DriverContracts.Add(new DriverContract { Id = id, DriverId = id, TeamId = teamId, Active = true, YearStart = 2024, YearEnd = 2025 });
                if (teamId == 14) continue;
                memory.DriverChampionships.Add(new DriverChampionship { Id = id, DriverId = id, TeamId = teamId, ChampId = 2, Year = 2024, Points = new Dictionary<int, int>(), Places = new Dictionary<int, int>() });
                memory.DriverStats.Add(new DriverStat { Id = id, DriverId = id, TeamId = teamId, ChampionshipId = 2, Year = 2023 });
            }
            // A 2023 entry of team 12; the team-removal test expects it to survive, since only
            // this season's entries are deleted.
            memory.DriverChampionships.Add(new DriverChampionship { Id = 9, DriverId = 3, TeamId = 12, ChampId = 2, Year = 2023, Points = new Dictionary<int, int>(), Places = new Dictionary<int, int>() });
            AddCalendar(memory, 1, Enumerable.Range(6, 16));
            // The first two races are stored at weeks 30 then 10, so the calendar list has to sort
            // by date; weeks 11..24 follow, making 16 races.
            AddCalendar(memory, 2, new[] { 30, 10 }.Concat(Enumerable.Range(11, 14)));
            Open(memory, "Championships");
        }

        private static void AddCalendar(Memory memory, int champId, IEnumerable<int> raceWeeks)
        {
            // Races come first, then tests at weeks 2, 3 and 4. Ids run on from the list count,
            // and the track is week % 3 + 1: week 10 → 1 + 1 = track 2, week 5 → 2 + 1 = track 3.
            foreach (var (week, type) in raceWeeks.Select(week => (week, RaceEventType.Race)).Concat(new[] { 2, 3, 4 }.Select(week => (week, RaceEventType.Test))))
                memory.RaceEvents.Add(new RaceEvent { Id = memory.RaceEvents.Count + 1, ChampionshipId = champId, Type = type, TrackId = week % 3 + 1, Date = new Date { Year = 2024, Week = week } });
        }

        /// <summary>
        /// First-column labels of the championship list, one per shown row; empty when the list is
        /// not on screen, as after a refused save.
        /// </summary>
        private string[] Names => root.Query<Label>("line-championships-list-value-1").ToList().Select(label => label.text).ToArray();

        private VisualElement Calendar => Q<VisualElement>("tab-championship-additional", 0);

        private VisualElement Teams => Q<VisualElement>("tab-championship-additional", 1);

        private static string[] Texts(VisualElement tab, string name) => tab.Query<Label>(name).ToList().Select(label => label.text).ToArray();

        /// <summary>
        /// The index counts the DropdownFields named "dropdown" under the panel in depth-first
        /// order.
        /// </summary>
        private static DropdownField Dropdown(VisualElement panel, int index) => panel.Query<DropdownField>("dropdown").ToList()[index];

        /// <summary>
        /// The click goes through SendEvent, so a disabled radio button ignores it.
        /// </summary>
        private static void Select(VisualElement tab, int row) => tab.Query<RadioButton>("radio-button").ToList()[row].SendEvent(new ClickEvent());

        /// <summary>
        /// Fills the calendar popup's three dropdowns (track, week, type) with their shown texts,
        /// then saves the popup.
        /// </summary>
        private void AddEvent(string track, string week, string type)
        {
            Calendar.Q<Button>("AddButton").Click();
            var popup = Calendar.Q("popup-window__calendar");
            Dropdown(popup, 0).value = track;
            Dropdown(popup, 1).value = week;
            Dropdown(popup, 2).value = type;
            popup.Q<Button>("SaveButton").Click();
        }

        private void Bottom(string button) => Q<VisualElement>("tab-bottom-buttons").Q<Button>(button).Click();

        /// <summary>
        /// The stored reputation read as an int; the seed and the rank dropdown keep it at
        /// multiples of ten.
        /// </summary>
        private int Rank(int teamId) => App.memory.AllTeams.Single(team => team.Id == teamId).NewReputation;

        [Fact]
        public void ListShowsEveryChampionshipAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Formula One", "Formula Two" }, Names);
            // Columns 3 to 5 of the second row show Formula Two's values; 6 is its reputation and
            // 30 its maximum age.
            Assert.Equal(new[] { "6", "3", "30" }, Enumerable.Range(3, 3).Select(i => Q<Label>($"line-championships-list-value-{i}", 1).text));

            Q<TextField>("SearchField").value = "TWO";
            // "TWO" still finds "Formula Two", so the search ignores case.
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Formula Two" }, Names);
        }

        [Fact]
        public void AddOpensTheEditorOnANewChampionship()
        {
            Q<Button>("AddButton").Click();

            Assert.Equal("new", Q<TextField>("text-input").value);
            Championship championship = App.memory.Championships.Single(item => item.Id == 3);
            // The new championship takes id 3, after the two seeded ones, with 2 drivers per team,
            // maximum age 99, simulated and not playable.
            Assert.Equal((2, 99, true, false), (championship.DriversOnTrackPerTeam, championship.MaxAge, championship.Simulated, championship.Playable));
        }

        [Fact]
        public void EditGeneralAndGrowthReputationAndSaveWritesTheChampionship()
        {
            Q<Button>("EditButton", 1).Click();
            Q<TextField>("text-input").value = "Formula 2";
            Q<IntegerField>("text-input").value = 7;
            Q<DropdownField>("dropdown", 0).value = "3";
            Q<DropdownField>("dropdown", 1).value = "28";
            Q<Toggle>("checkbox").value = true;
            Q<DoubleField>("text-input", 0).value = 0.75;
            Q<DoubleField>("text-input", 5).value = -3;
            Bottom("SaveButton");

            Championship championship = App.memory.Championships[1];
            Assert.Equal(("Formula 2", 7.0, 3, 28, true), (championship.Name, championship.Reputation, championship.DriversOnTrackPerTeam, championship.MaxAge, championship.InInterface));
            // The first growth value becomes 0.75 and the sixth, set to -3, is stored as 0; the
            // four between keep their seeded values.
            Assert.Equal(new[] { 0.75, 1, 2, 3, 1.5, 0 }, championship.GrowthReputationDrivers.Values);
            Assert.Equal(new[] { "Formula One", "Formula 2" }, Names);
        }

        [Fact]
        public void CalendarAddsAnEventOnAFreeWeekInDateOrderAndRemovesTheSelectedOne()
        {
            Q<Button>("EditButton", 1).Click();
            Calendar.Q<Button>("AddButton").Click();
            // Week 10 already holds a Formula Two race, so the week dropdown leaves it out.
            Assert.DoesNotContain("10", Dropdown(Calendar.Q("popup-window__calendar"), 1).choices);
            Calendar.Q("popup-window__calendar").Q<Button>("CancelButton").Click();

            AddEvent("Japan", "5", "Test");

            RaceEvent added = App.memory.RaceEvents.Last();
            Assert.Equal((2, "Japan", RaceEventType.Test, 3, 53, 2024, 5), (added.ChampionshipId, added.Name, added.Type, added.TrackId, added.Laps, added.Date.Year, added.Date.Week));
            // In date order: the three tests, the new week-5 test, then the race stored at week
            // 10.
            Assert.Equal(new[] { "2 - 2024", "3 - 2024", "4 - 2024", "5 - 2024", "10 - 2024" }, Texts(Calendar, "date-text").Take(5));

            // Row 4 is the week-10 race, fifth in date order.
            Select(Calendar, 4);
            Calendar.Q<Button>("RemoveButton").Click();

            Assert.DoesNotContain(App.memory.RaceEvents, item => item.ChampionshipId == 2 && item.Date.Week == 10);
            // From the third row on, the week-10 race is gone and week 11 follows week 5.
            Assert.Equal(new[] { "4 - 2024", "5 - 2024", "11 - 2024" }, Texts(Calendar, "date-text").Skip(2).Take(3));
        }

        [Fact]
        public void CalendarAddsAnEventAfterTheLastOfThisSeasonWhenALaterSeasonHasEvents()
        {
            // A Formula Two race in 2025, the following season.
            App.memory.RaceEvents.Add(new RaceEvent { Id = 100, ChampionshipId = 2, Type = RaceEventType.Race, TrackId = 1, Date = new Date { Year = 2025, Week = 40 } });
            Q<Button>("EditButton", 1).Click();

            AddEvent("Japan", "31", "Race");

            // Nineteen seeded events plus the new one make twenty rows of 2024; the 2025 race is
            // not listed, so the last two rows are weeks 30 and 31.
            Assert.Equal(new[] { "30 - 2024", "31 - 2024" }, Texts(Calendar, "date-text").Skip(18));
        }

        [Fact]
        public void TeamsChangeARankAddATeamWithItsDriversAndRemoveOne()
        {
            Q<Button>("EditButton", 1).Click();
            // Teams are listed by rank value, highest first: 11 (30), 12 (20), 13 (10).
            Assert.Equal(new[] { "Silver", "Gold", "Bronze" }, Texts(Teams, "team-name"));

            Dropdown(Teams, 2).value = "1";
            // Giving team 13 rank 1 swaps it with the team that held rank 1: team 13 gets 30, team
            // 11 gets 10, and team 12 keeps 20.
            Assert.Equal((30, 10), (Rank(13), Rank(11)));
            Assert.Equal(new[] { "Bronze", "Gold", "Silver" }, Texts(Teams, "team-name"));

            Teams.Q<Button>("AddButton").Click();
            var popup = Teams.Q("popup-window__team");
            // Only team 14 races in no championship, so it is the single choice.
            Assert.Equal(new List<string> { "Cyan" }, Dropdown(popup, 0).choices);
            Dropdown(popup, 0).value = "Cyan";
            popup.Q<Button>("SaveButton").Click();
            Assert.Contains(App.memory.TeamChampionships, item => item.TeamId == 14 && item.ChampId == 2 && item.Year == 2024);
            Assert.Equal(new[] { 7, 8 }, App.memory.DriverChampionships.Where(item => item.TeamId == 14 && item.ChampId == 2).Select(item => item.DriverId));
            // The added team goes last at rank 4, and all four values are recomputed over four
            // teams: 40, 30, 20, 10.
            Assert.Equal(new[] { 40, 30, 20, 10 }, new[] { 13, 12, 11, 14 }.Select(Rank));

            Select(Teams, 1);
            Teams.Q<Button>("RemoveButton").Click();

            Assert.Equal(new[] { "Bronze", "Silver", "Cyan" }, Texts(Teams, "team-name"));
            Assert.DoesNotContain(App.memory.TeamChampionships, item => item.TeamId == 12);
            // Only this season's entries of team 12 are deleted; its 2023 entry (id 9) stays.
            Assert.Equal(new[] { 9 }, App.memory.DriverChampionships.Where(item => item.TeamId == 12).Select(item => item.Id));
            Assert.DoesNotContain(App.memory.StaffContracts, item => item.TeamId == 12);
            // The ranks close up after the removal and are recomputed over three teams.
            Assert.Equal(new[] { 30, 20, 10 }, new[] { 13, 11, 14 }.Select(Rank));
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAfterCalendarAndTeamChanges()
        {
            Q<Button>("EditButton", 1).Click();
            Q<TextField>("text-input").value = "Changed";
            AddEvent("Italy", "40", "Race");
            Select(Teams, 0);
            Teams.Q<Button>("RemoveButton").Click();

            Bottom("CancelButton");

            // The seeded counts again: 19 events in each championship and 13 team entries, so both
            // the added event and the removed team were undone.
            Assert.Equal(38, App.memory.RaceEvents.Count);
            Assert.Equal(13, App.memory.TeamChampionships.Count);
            Assert.Equal(new[] { "Formula One", "Formula Two" }, Names);
        }

        [Fact]
        public void RemoveAfterConfirmationDeletesTheChampionshipWithItsTeamsDriversStatsAndEvents()
        {
            Q<Button>("cancel-button", 1).Click();
            Assert.Equal("Remove the championship Formula Two?", Q<VisualElement>("container").Q<Label>().text);
            Q<Button>("CancelButton").Click();
            Assert.Equal(2, App.memory.Championships.Count);

            Q<Button>("cancel-button", 1).Click();
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Formula One" }, Names);
            Assert.All(App.memory.TeamChampionships, item => Assert.Equal(1, item.ChampId));
            // Every seeded driver entry and stat belongs to Formula Two, so none remain.
            Assert.Empty(App.memory.DriverChampionships);
            Assert.Empty(App.memory.DriverStats);
            Assert.All(App.memory.RaceEvents, item => Assert.Equal(1, item.ChampionshipId));
        }

        [Fact]
        public void SaveRefusesAnEmptyNameNoDriversOrAMaxAgeOfZero()
        {
            App.memory.Championships[1].DriversOnTrackPerTeam = 0;
            App.memory.Championships[1].MaxAge = 0;
            Q<Button>("EditButton", 1).Click();
            Q<TextField>("text-input").value = " ";

            Bottom("SaveButton");

            Assert.Equal(new[] { "The name cannot be empty", "There should be more than 0 drivers on the track", "The maximum age must be greater than zero" },
                Enumerable.Range(0, 3).Select(i => Q<Label>("input-error-label", i).text));
            Assert.Equal("Formula Two", App.memory.Championships[1].Name);
            // The editor stays open, so no list rows are shown, and the stored name keeps its old
            // value.
            Assert.Empty(Names);
        }

        [Fact]
        public void SaveRefusesACalendarWithFewerThanThreeTestsOrSixteenRaces()
        {
            Q<Button>("EditButton", 1).Click();
            Select(Calendar, 0);
            Calendar.Q<Button>("RemoveButton").Click();
            // After the week-2 test is removed the rows are weeks 3, 4, 10, 11, so row 3 is the
            // week-11 race, leaving 2 tests and 15 races.
            Select(Calendar, 3);
            Calendar.Q<Button>("RemoveButton").Click();
            Assert.Equal(new[] { "There cannot be less than 3 test sessions in the championship", "There cannot be less than 16 racing sessions in the championship" },
                Texts(Q<VisualElement>("right", 0), null));

            Bottom("SaveButton");
            Assert.Empty(Names);

            AddEvent("Italy", "2", "Test");
            AddEvent("Japan", "40", "Race");
            // One more test and one more race lift the counts back to 3 and 16, and the error
            // labels lose their text.
            Assert.All(Texts(Q<VisualElement>("right", 0), null), Assert.Null);
            Bottom("SaveButton");
            Assert.Equal(new[] { "Formula One", "Formula Two" }, Names);
        }

        [Fact]
        public void PlayableChampionshipNeedsTenTeamsHidesDriversPerTeamAndCannotBeRemoved()
        {
            // The playable championship's remove button carries hide__display.
            Assert.True(Q<Button>("cancel-button", 0).ClassListContains("hide__display"));
            Q<Button>("EditButton", 0).Click();
            Assert.True(Q<DropdownField>("dropdown", 0).parent.parent.ClassListContains("hide__display"));

            Select(Teams, 9);
            Teams.Q<Button>("RemoveButton").Click();

            // The removal is refused: the error shows and team 10's staff contract stays.
            Assert.Equal("There cannot be less than 10 teams in the championship", Teams.Q("right").Q<Label>().text);
            Assert.Contains(App.memory.StaffContracts, item => item.TeamId == 10);
            Bottom("SaveButton");
            Assert.Empty(Names);
        }
    }
}
