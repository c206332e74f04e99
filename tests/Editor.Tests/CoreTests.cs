/*
 * Tests core parts of the editor outside the screens: the entity cache, date arithmetic, capped
 * parameter changes, reputation ranking, team decision timing, database validation, phrase lookup
 * and start-up. Nearly every test assigns a fresh database to the static App.memory, and the cache
 * test registers data with the static CacheFactory, so the tests share global state. The assembly
 * attribute turns off parallel runs so that one test cannot replace a database while another is
 * reading it. Database builds a small, consistent database that several tests extend before
 * asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cache;
using ExtUI;
using MemoryValidations;
using MemoryValidations.MemoryValidators;
using Helpers;
using Models;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.RaceEvent;
using Models.Suppliers.Engine;
using Models.Team;
using Models.Team.TeamDecision;
using Models.Team.TeamDecision.ActiveTeamDecision;
using Models.Weekend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Editor.Tests
{
    public class CoreTests
    {
        /// <summary>A database of one team in one championship, with a driver, an engine supplier and a contract.</summary>
        private static Memory Database(bool playable)
        {
            // Each call returns a new Memory, so a test can add rows without affecting the others.
            // Callers vary only the playable flag of the single championship.
            var memory = new Memory { Date = new Date { Year = 2024, Week = 10 } };
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula", Playable = playable, DriversOnTrackPerTeam = 0 });
            memory.AllTeams.Add(new Team { Id = 1 });
            memory.TeamChampionships.Add(new TeamChampionship { Id = 1, TeamId = 1, ChampId = 1, Year = 2024 });
            memory.Drivers.Add(new Driver { Id = 1, Name = "Ada", Birthday = new DateTime(1994, 3, 1) });
            memory.DriverContracts.Add(new DriverContract { Id = 1, DriverId = 1, TeamId = 1, Active = true, YearStart = 2024, YearEnd = 2025, DriverRole = DriverRole.FirstDriver });
            memory.EngineCompanies.Add(new EngineCompany { Id = 1, Name = "Motor" });
            // This engine contract covers 2024 only. The validation test adds a second active
            // contract for the same team spanning 2023 to 2025, which overlaps it.
            memory.EngineContracts.Add(new EngineContract { Id = 1, ComponentId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2024, Active = true });
            // Conditions are keyed by group, then by kind, then by term; here component contracts
            // get a Duration term of 3.
            memory.Conditions["Contract"] = new ConditionGroup
            {
                ["Component"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } } }
            };
            return memory;
        }

        [Fact]
        public void CacheFindsAnEntityByIdAndTheNewOneAfterTheDatabaseIsReplaced()
        {
            // DisplayTrack resolves its fields by Id from the current App.memory, so Id 7 must
            // give Spain and not the Italy of Id 4.
            App.memory = new Memory { Tracks = { new Track { Id = 4, Country = "Italy" }, new Track { Id = 7, Country = "Spain" } } };
            Assert.Equal("Spain", new DisplayTrack(7).Country);

            // After the whole database is replaced, the same Id must resolve against the new list
            // rather than an entry looked up earlier.
            App.memory = new Memory { Tracks = { new Track { Id = 7, Country = "Japan" } } };
            Assert.Equal("Japan", new DisplayTrack(7).Country);
        }

        [Fact]
        public void DateArithmeticComparisonAndJson()
        {
            // Week 52 is treated as the last week of a year: adding one week rolls over to week 1
            // of 2025. AddYears keeps the week, and subtracting an int removes weeks.
            var date = new Date { Year = 2024, Week = 52 };

            Assert.Equal(new Date { Year = 2025, Week = 1 }, date.AddWeeks(1));
            Assert.Equal(new Date { Year = 2023, Week = 52 }, date.AddYears(-1));
            Assert.Equal(new Date { Year = 2024, Week = 50 }, date - 2);
            Assert.True(date > new Date { Year = 2024, Week = 51 });
            // The flag decides whether the end bound counts: with true, a date equal to the end is
            // inside; with false, it is outside.
            Assert.True(date.IsBetween(new Date { Year = 2024, Week = 1 }, date, true));
            Assert.False(date.IsBetween(new Date { Year = 2024, Week = 1 }, date, false));
            // The string form converts back to a Date through an implicit conversion, and the
            // round trip must give an equal value.
            Date parsed = date.ToString();
            Assert.Equal(date, parsed);
            // The equality operators must accept a null Date on the left without throwing.
            Date none = null;
            Assert.True(none == null);
            Assert.False(none != null);
        }

        [Fact]
        public void ParameterValueRecordsOnlyTheChangeItsMaximumAllows()
        {
            App.memory = new Memory { Date = new Date { Year = 2024, Week = 10 } };
            // A value of 95 with a maximum of 100 leaves room for only 5 more.
            var points = new ParameterValue(95, 100);

            // The raise of 10 is cut to the 5 that the maximum allows, and the change list for the
            // current date holds the single expected entry of 500.
            Assert.Equal(new[] { 500 }, (points | 10).Changes[App.memory.Date]);
            // A second raise on the same date must still leave just the one entry of 500 for that
            // date.
            points.AddChange(App.memory.Date, 10);
            Assert.Equal(new[] { 500 }, points.Changes[App.memory.Date]);
        }

        [Fact]
        public void ReputationsRankTeamsRaceDriversAndStaff()
        {
            App.memory = Database(false);
            // Team 2 gets a reputation of 50 and team 1 none, so the two teams fall into different
            // levels of the table below.
            App.memory.AllTeams.Add(new Team { Id = 2, NewReputation = new ParameterValue(50) });
            App.memory.TeamChampionships.Add(new TeamChampionship { Id = 2, TeamId = 2, ChampId = 1, Year = 2024 });
            App.memory.Drivers.Add(new Driver { Id = 2, Name = "Bo", Birthday = new DateTime(1996, 5, 1) });
            App.memory.RaceEvents.Add(new Models.RaceEvent.RaceEvent { Id = 1, ChampionshipId = 1, Date = new Date { Year = 2024, Week = 9 } });
            App.memory.RaceResults.Add(new RaceResult { Id = 1, EventId = 1, DriverId = 1, Place = 1 });
            App.memory.RaceResults.Add(new RaceResult { Id = 2, EventId = 1, DriverId = 2, Place = 2 });
            App.memory.Staffs.Add(new Staff { Id = 1, RoleId = 1 });
            // One level table, shared by all four rankings, has a Top and a Low level with
            // different coefficients and equal values.
            var levels = new ConditionValues
            {
                Coefficients = { ["Top"] = new ConditionValue { Value = 1 }, ["Low"] = new ConditionValue { Value = 2 } },
                Values = { ["Top"] = new ConditionValue { Value = 50 }, ["Low"] = new ConditionValue { Value = 50 } }
            };
            App.memory.Conditions["Reputation"] = new ConditionGroup { ["TeamReputations"] = levels, ["TeamChampionshipReputations"] = levels, ["DriverRaceReputations"] = levels, ["StaffReputations"] = levels };
            var compare = new ReputationCompare();

            Assert.Equal("Top", compare.GetTeamReputation(2));
            Assert.Equal("Low", compare.GetTeamReputation(1));
            // Each of the two teams in the championship lands in a different level, so the sorted
            // pair is Low, then Top.
            Assert.Equal(new[] { "Low", "Top" }, new[] { 1, 2 }.Select(id => compare.GetTeamChampionshipReputation(id)).OrderBy(rank => rank));
            // Driver race reputations are keyed by driver Id and include both drivers with a
            // result in event 1.
            Assert.Equal(new[] { 1, 2 }, compare.GetDriverRaceReputations(new DisplayRaceEvent(1)).Keys.OrderBy(id => id));
            Assert.Equal("Top", ReputationCompare.GetStaffReputations(1)[1]);
        }

        [Fact]
        public void TeamDecisionIsActiveAgainOnceItsReloadWeeksHavePassed()
        {
            App.memory = Database(true);
            // The decision lasts 2 weeks and then needs 3 weeks of reload.
            App.memory.TeamDecisions.Add(new TeamDecision
            {
                Id = 1, Type = (TeamDecisionType)1,
                Duration = new KeyValuePair<TeamDecisionDurationType, int>(TeamDecisionDurationType.Week, 2),
                Reload = new KeyValuePair<TeamDecisionDurationType, int>(TeamDecisionDurationType.Week, 3)
            });
            var decision = new DefaultActiveTeamDecision { TeamId = 1, DecisionId = 1, StartDate = new Date { Year = 2024, Week = 1 } };

            // Started in week 1, 2 active weeks plus 3 reload weeks end around week 6. Week 5 is
            // therefore still in reload, while week 10 is past it and the decision is available
            // again.
            App.memory.Date = new Date { Year = 2024, Week = 5 };
            Assert.Equal(TeamDecisionProgressType.Reload, decision.Progress());
            App.memory.Date = new Date { Year = 2024, Week = 10 };
            Assert.Equal(TeamDecisionProgressType.Active, decision.Progress());
        }

        [Fact]
        public async System.Threading.Tasks.Task CacheRefreshesAgainAfterARefreshFailed()
        {
            // Two race events share Id 1, so the first cache refresh over them fails.
            App.memory = new Memory { RaceEvents = { new Models.RaceEvent.RaceEvent { Id = 1 }, new Models.RaceEvent.RaceEvent { Id = 1 } } };
            CacheFactory.Add("RaceEvent", App.memory.RaceEvents);

            // The failed refresh must not leave the cache stuck: once the duplicate is removed,
            // the next refresh has to complete.
            await Assert.ThrowsAnyAsync<Exception>(CacheFactory.UpdateCache);
            App.memory.RaceEvents.RemoveAt(1);
            await CacheFactory.UpdateCache();
        }

        [Fact]
        public void ValidationReportsTwoEngineSuppliersAndAYoungDriver()
        {
            App.memory = Database(true);
            App.memory.EngineCompanies.Add(new EngineCompany { Id = 2, Name = "Power" });
            App.memory.EngineContracts.Add(new EngineContract { Id = 2, ComponentId = 2, TeamId = 1, YearStart = 2023, YearEnd = 2025, Active = true });
            // Born in 2010, this driver is 14 in 2024.
            App.memory.Drivers.Add(new Driver { Id = 2, Name = "Kid", Birthday = new DateTime(2010, 1, 1) });

            // Results come as one list per validator; these tests read drivers at index 3 and
            // engine suppliers at index 6.
            List<List<IBaseValidatorResult>> results = new MemoryValidation().ValidatorResults();

            var engine = Assert.IsType<EngineValidatorResult>(Assert.Single(results[6]));
            Assert.True(engine.MultipleContracts);
            Assert.Equal(new[] { 1, 2 }, engine.EnginesIds.OrderBy(id => id));
            Assert.Equal(2, Assert.IsType<DriverValidatorResult>(Assert.Single(results[3])).DriverId);
            Assert.Contains("Kid", results[3][0].Message());
        }

        [Fact]
        public void ValidationReportsNothingForAValidDatabase()
        {
            App.memory = Database(false);

            // With the unplayable base database, every validator list is empty and IsValid agrees.
            Assert.All(new MemoryValidation().ValidatorResults(), Assert.Empty);
            Assert.True(new MemoryValidation().IsValid());
        }

        [Fact]
        public void GetPhraseGivesThePhraseOrItsMarkers()
        {
            // GetPhrase is called on a section name. An unknown section yields one marker, and an
            // unknown item in a known section yields another marker followed by the item name.
            Assert.Equal("Fuel consumption", "Tracks".GetPhrase("FuelConsumption"));
            Assert.Equal("#LANG_S_ERR#", "NoSuchSection".GetPhrase("FuelConsumption"));
            Assert.Equal("#LANG_ERR# (NoSuchItem)", "Tracks".GetPhrase("NoSuchItem"));
        }

        [Fact]
        public void StartWithoutADatabaseFileLoadsTheDefaultDatabase()
        {
            // Passing no database path makes the launch load the built-in default database into
            // App.memory.
            Program.Launch(null);

            Assert.Equal(2024, App.memory.Date.Year);
            Assert.True(App.memory.Championships.Single().Playable);
            Assert.NotEmpty(App.memory.Nations);
        }
    }
}
