/*
 * Drives the Game settings screen: the general tab with current year and retire slider, the points
 * system table, the engine contract limits table, Save through the tab's bottom button, and
 * Cancel. The constructor loads the default database, whose current year is 2024, and adds records
 * dated across 2022 to 2026 plus open-ended int.MinValue and int.MaxValue bounds, so the year
 * tests can check how a change of current year shifts each dated record. The tests read results
 * back from App.memory and from the fields after each save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtUI;
using Models;
using Models.Chassis;
using Models.Finance;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.Suppliers.Engine;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class GameSettingsTests : ScreenTests
    {

        /// <summary>Starts the editor on the default database with contracts over 2022..2026 and opens Game settings from the left menu.</summary>
        public GameSettingsTests()
        {
            var memory = File.ReadAllText(Path.Combine(Resources.Root, "Database/default.json")).DeserializeObject<Memory>();
            memory.DriverContracts.Add(new DriverContract { Id = 1, DriverId = 1, TeamId = 1, YearStart = 2022, YearEnd = 2025 });
            // int.MaxValue marks an open end that a year shift must leave as it is.
            memory.DriverContracts.Add(new DriverContract { Id = 2, DriverId = 1, TeamId = 1, YearStart = 2026, YearEnd = int.MaxValue });
            // int.MinValue marks an open start that also stays put.
            memory.StaffContracts.Add(new StaffContract { Id = 1, TeamId = 1, YearStart = int.MinValue, YearEnd = 2024 });
            memory.EngineContracts.Add(new EngineContract { Id = 1, TeamId = 1, YearStart = 2023, YearEnd = 2024 });
            memory.ChassisProjects.Add(new ChassisProject { Id = 1, TeamId = 1, Year = 2025 });
            memory.EngineLevels.Add(new EngineProject { Id = 1, EngineId = 1, Year = 2023 });
            memory.TeamChampionships.Add(new TeamChampionship { Id = 1, TeamId = 1, ChampId = 1, Year = 2024 });
            memory.Finances.Add(new Finance { Id = 1, TeamId = 1, FinancePeriod = new Date { Year = 2023, Week = 52 } });
            memory.RaceEvents.Add(new Models.RaceEvent.RaceEvent { Id = 1, ChampionshipId = 1, Date = new Date { Year = 2024, Week = 10 } });
            // Stats for three years show which years survive a shift.
            memory.DriverStats.AddRange(new[] { 2022, 2023, 2024 }.Select(year => new DriverStat { Id = year, DriverId = 1, Year = year }));
            // Two reputation changes on different dates show how a shift merges them.
            memory.Drivers.Add(new Driver { Id = 1, Reputation = new Reputation { Changes = { { new Date { Year = 2022, Week = 5 }, 12.5 }, { new Date { Year = 2024, Week = 3 }, 7.5 } } } });
            Open(memory, "GameSettings");
        }

        [Fact]
        public void GeneralSaveSetsTheYearAndTheRetireCoefficient()
        {
            // The current year 2024 and the slider at 50 are what the default database shows.
            Assert.Equal((2024, 50), (Q<IntegerField>("text-input").value, Q<SliderInt>("custom-slider-horizontal").value));

            Q<IntegerField>("text-input").value = 2030;
            Q<SliderInt>("custom-slider-horizontal").value = 25;
            Save();

            // A slider of 25 is saved as a retire coefficient of 0.75, and the reference year
            // follows the new year.
            Assert.Equal((2030, 2030, 0.75), (App.memory.Date.Year, App.memory.ReferenceYear, App.memory.RetireCoeff));
            // Going from 2024 to 2030 shifts each stat by +6, giving 2028, 2029 and 2030, and the
            // stat now in the new year 2030 is dropped.
            Assert.Equal(new[] { 2028, 2029 }, App.memory.DriverStats.Select(item => item.Year));
            Assert.Equal((2030, 25), (Q<IntegerField>("text-input").value, Q<SliderInt>("custom-slider-horizontal").value));
        }

        [Fact]
        public void PointsSystemSaveWritesPointsPerPosition()
        {
            // Row n holds position n+1: rows 0, 1 and 10 read 25, 18 and 0 in the default table.
            Assert.Equal(new[] { 25, 18, 0 }, new[] { 0, 1, 10 }.Select(row => Q<IntegerField>("Race", row).value));

            Q<IntegerField>("Practice", 0).value = 3;
            Q<IntegerField>("Qualify", 1).value = 2;
            Q<IntegerField>("Race", 15).value = 1;
            Q<IntegerField>("BestLap", 0).value = 2;
            Save();

            var points = App.memory.PointsSystem;
            // Row 15 of Race is saved under key "16", and position "2", left untouched, keeps 18.
            Assert.Equal((3, 2, 1, 2, 18), (points["Practice"].Positions["1"], points["Qualify"].Positions["2"], points["Race"].Positions["16"], points["Race"].Bestlap["1"], points["Race"].Positions["2"]));
        }

        [Fact]
        public void EngineContractLimitsSaveWritesLimitsPerRank()
        {
            // Rows 0, 1 and 2 are the Top, Average and Weak ranks, and the columns are the
            // contract types.
            Q<IntegerField>("Client", 0).value = 4;
            Q<IntegerField>("Partner", 1).value = 2;
            Q<IntegerField>("Work", 2).value = 1;
            Save();

            var limits = App.memory.Conditions["AIChoosingEngineSupplier"];
            // Top's Work limit, not edited, still reads 1.0.
            Assert.Equal((4.0, 2.0, 1.0, 1.0), (limits["Top"].Values["Client"].Value, limits["Average"].Values["Partner"].Value, limits["Weak"].Values["Work"].Value, limits["Top"].Values["Work"].Value));
        }

        [Fact]
        public void CancelPutsTheDatabaseBack()
        {
            Q<IntegerField>("text-input").value = 2030;
            Q<IntegerField>("Race", 0).value = 50;
            // Writing straight into memory shows that Cancel restores the database itself, not
            // only the fields.
            App.memory.PointsSystem["Race"].Positions["1"] = 50;

            Q<Button>("CancelButton").Click();

            Assert.Equal((2024, 25), (App.memory.Date.Year, App.memory.PointsSystem["Race"].Positions["1"]));
            Assert.Equal((2024, 25), (Q<IntegerField>("text-input").value, Q<IntegerField>("Race", 0).value));
        }

        [Fact]
        public void NewYearShiftsEveryYearByTheDifferenceAndDropsStatsFromIt()
        {
            // Going back from 2024 to 2023 shifts every dated record by -1.
            Q<IntegerField>("text-input").value = 2023;
            Save();

            var memory = App.memory;
            Assert.Equal(new[] { (2021, 2024), (2025, int.MaxValue) }, memory.DriverContracts.Select(item => (item.YearStart, item.YearEnd)));
            // The int.MinValue start is kept, and only the end moves from 2024 to 2023.
            Assert.Equal((int.MinValue, 2023), (memory.StaffContracts[0].YearStart, memory.StaffContracts[0].YearEnd));
            Assert.Equal((2022, 2023), (memory.EngineContracts[0].YearStart, memory.EngineContracts[0].YearEnd));
            Assert.Equal(new[] { 2024, 2022, 2023, 2022, 2023 }, new[] { memory.ChassisProjects[0].Year, memory.EngineLevels[0].Year, memory.TeamChampionships[0].Year, memory.Finances[0].FinancePeriod.Year, memory.RaceEvents[0].Date.Year });
            Assert.Equal((2023, 2023), (memory.ReferenceYear, Q<IntegerField>("text-input").value));
            // Stats 2022, 2023 and 2024 become 2021, 2022 and 2023, and the stat in the new year
            // 2023 is dropped.
            Assert.Equal(new[] { 2021, 2022 }, memory.DriverStats.Select(item => item.Year));
            // Both reputation changes merge into one entry at week 1 of the new year holding their
            // sum, 12.5 + 7.5 = 20.
            Assert.Equal(new KeyValuePair<Date, double>(new Date { Year = 2023, Week = 1 }, 20), memory.Drivers[0].Reputation.Changes.Single());
        }

        [Fact]
        public void SameYearShiftsNothingAndTheYearStaysWithinItsRange()
        {
            Q<IntegerField>("text-input").value = 1800;
            // The year is brought into range by a coroutine, so it is only corrected to the lower
            // bound 1900 once they have run.
            Coroutines.RunUntilIdle();
            Assert.Equal(1900, Q<IntegerField>("text-input").value);

            Q<IntegerField>("text-input").value = 2024;
            // Saving the same year again shifts and drops nothing.
            Save();

            Assert.Equal((2022, 2025), (App.memory.DriverContracts[0].YearStart, App.memory.DriverContracts[0].YearEnd));
            Assert.Equal(3, App.memory.DriverStats.Count);
            Assert.Equal(2, App.memory.Drivers[0].Reputation.Changes.Count);
        }
    }
}
