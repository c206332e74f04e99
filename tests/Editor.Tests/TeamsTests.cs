using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Models.Manager;
using ExtUI;
using Helpers;
using Helpers.ChassisHelper;
using Models;
using Models.AeroComponent;
using Models.Building;
using Models.Chassis;
using Models.Manager;
using Models.Team;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class TeamsTests : ScreenTests
    {
        /// <summary>A database of three teams, two of them in the playable championship, with buildings, aero and
        /// chassis projects and a manager for Ferrari.</summary>
        public static Memory Database()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 10 }, ReferenceYear = 2024 };
            memory.Nations.AddRange(new[] { new Nation { Id = 1, Name = "Great Britain" }, new Nation { Id = 2, Name = "Italy" } });
            memory.Tracks.Add(new Track { Id = 1, Shortcode = "ITA", Country = "Italy" });
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula", Playable = true });
            memory.Championships.Add(new Championship { Id = 2, Name = "Junior" });
            memory.BuildingTypes.AddRange(new[] { "ResearchCenter", "WindTunnel", "Factory" }.Select((name, index) => new BuildingType
                { Id = index + 1, Name = name, Position = index + 1, MaxStaffCount = new List<int> { 10, 20, 30, 40, 50 }, MinLevel = 1 }));
            memory.AeroComponentTypes.AddRange(new[] { new AeroComponentType { Id = 1, LangCode = "FrontWing" }, new AeroComponentType { Id = 2, LangCode = "RearWing" } });
            foreach (var (id, name, championship, balance) in new[] { (1, "Ferrari", 1, 5_000_000), (2, "McLaren", 1, 3_000_000), (3, "Prema", 2, 200_000) })
            {
                memory.AllTeams.Add(new Team
                {
                    Id = id, Balance = balance, TeamLevel = 3, HiringDriversInSeason = new Dictionary<int, Dictionary<Models.Person.Driver.DriverRole, bool>>(),
                    TeamHistories = new List<TeamHistory> { new TeamHistory { Name = name, YearStart = 1950, YearEnd = 2100 } },
                    CarModelHistories = new Dictionary<int, CarModelHistory>
                    {
                        [int.MinValue] = new CarModelHistory { CarOvalBgColor = "#FF0000", CarOvalTextColor = "#FFFFFF", Colors = new Dictionary<string, string> { ["_PaintColor1"] = "#FF0000", ["_PaintColor2"] = "#FFFF00", ["_PaintColor3"] = "#000000" } }
                    }
                });
                memory.TeamChampionships.Add(new TeamChampionship { Id = id, TeamId = id, ChampId = championship, Year = 2024 });
                memory.Finances.Add(new Models.Finance.Finance { Id = id, TeamId = id, FinancePeriod = new Date { Year = 2024, Week = 9 } });
            }
            memory.TeamBuildings.Add(new TeamBuilding { Id = 1, TeamId = 1, BuildingTypeId = 1, Level = 2, Staffs = new BuildingStaffs { Top = new BuildingStaff { Count = 1 }, Ordinary = new BuildingStaff { Count = 5 } } });
            memory.TeamBuildings.Add(new TeamBuilding { Id = 2, TeamId = 1, BuildingTypeId = 2, Level = 1 });
            memory.AeroComponentProjects.Add(new AeroComponentProject { Id = 1, TeamId = 1, ComponentTypeId = 1, Level = 3 });
            memory.AeroComponentProjects.Add(new AeroComponentProject { Id = 2, TeamId = 1, ComponentTypeId = 2, Level = 2 });
            foreach (var team in new[] { 1, 2 })
            {
                memory.ChassisProjects.Add(new ChassisProject
                {
                    Id = team, TeamId = team, Year = 2024, Name = "CH1", Level = 4, Length = 50, Angle = 50, Clearance = 50,
                    Parameters = ChassisHelper.CreateChassisParameters(50, 50, 50), GreenZone = new ChassisParameter { LangCode = "SetupGreenArea", Value = 30 },
                    Types = new[] { "Soft", "Hard" }.Select(type => new ChassisTyreType
                    {
                        LangCode = type, Quality = 1, Temperatures = new[] { (0, 13), (14, 25), (26, 40) }
                            .Select(range => new ChassisTemperature { TemperatureRange = new Pair<int, int>(range.Item1, range.Item2), Coefficient = 0.9 }).ToList()
                    }).ToList()
                });
            }
            memory.Managers.Add(new Manager { Id = 1, Name = "Fred Vasseur", Birthday = new DateTime(1968, 5, 28), SetFaceID = new Dictionary<string, int>
                { ["Gender"] = 1, ["Race"] = 1, ["Cheeks"] = 1, ["Style"] = 0, ["Hairstyle"] = 1, ["Color"] = 0, ["Body"] = 1, ["Nose"] = 1, ["Eyes"] = 1 } });
            memory.ManagerContracts.Add(new ManagerContract { Id = 1, ManagerId = 1, TeamId = 1, YearStart = 2023, YearEnd = 2026, Active = true });
            memory.ManagerSkills.AddRange(Enum.GetValues(typeof(ManagerSkillType)).Cast<ManagerSkillType>()
                .Select((type, index) => new ManagerSkill { Id = index + 1, ManagerId = 1, Type = type, Value = new ParameterValue(5 + index, 10, 1) }));
            memory.Conditions["Building"] = new ConditionGroup
            {
                ["Staffs"] = new ConditionValues { Values = { ["Top"] = new ConditionValue { Value = 10 }, ["Expert"] = new ConditionValue { Value = 20 }, ["Ordinary"] = new ConditionValue { Value = 60 }, ["Trainer"] = new ConditionValue { Value = 10 } } }
            };
            memory.Conditions["Chassis"] = new ConditionGroup
            {
                ["ChassisCharacteristics"] = new ConditionValues { Ranges = { ["Angle"] = new Pair<double, double>(0, 3), ["Clearance"] = new Pair<double, double>(33, 63), ["Length"] = new Pair<double, double>(200, 400) } }
            };
            return memory;
        }

        public TeamsTests()
        {
            Open(Database(), "Teams");
        }

        private string[] Names => root.Query<Label>("line-teams-list-value-1").ToList().Select(label => label.text).ToArray();

        private T In<T>(string parent, string name, int index = 0) where T : VisualElement => Q<VisualElement>(parent).Query<T>(name).ToList()[index];

        private void Edit(int row, string tab = null)
        {
            Q<Button>("EditButton", row).Click();
            if (tab != null) root.Query<Button>("tab-header").ToList().Single(header => header.text == tab).Click();
        }

        private string[] Tabs => root.Query<Button>("tab-header").ToList().Select(header => header.text).ToArray();

        private void Save() => In<Button>("tab-bottom-buttons", "SaveButton").Click();

        /// <summary>Types a value in an integer field and lets its debounce run.</summary>
        private static void Type(IntegerField field, int value)
        {
            field.value = value;
            Coroutines.RunUntilIdle();
        }

        private string[] Errors => root.Query<Label>("input-error-label").ToList().Where(label => label.ClassListContains("input-error-label_active")).Select(label => label.text).ToArray();

        [Fact]
        public void ListShowsEveryTeamAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Ferrari", "McLaren", "Prema" }, Names);
            Assert.Equal(new[] { "Formula", "Formula", "Junior" }, root.Query<Label>("line-teams-list-value-2").ToList().Select(label => label.text));
            Assert.Equal(new[] { "$5M", "$3M", "$200,000" }, root.Query<Label>("line-teams-list-value-3").ToList().Select(label => label.text));

            Q<TextField>("SearchField").value = "LAR";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "McLaren" }, Names);
        }

        [Fact]
        public void AddOpensACompleteNewTeamInTheEditor()
        {
            Q<Button>("AddButton").Click();

            var team = new DisplayTeam(4);
            Assert.Equal(("New", 1_000_000, 1), (team.Name, team.Balance, team.Obj.TeamLevel));
            Assert.Equal(new[] { "#FFFFFF", "#FFFFFF", "#FFFFFF" }, team.CarModelHistory.Colors.Values);
            Assert.Equal(new[] { (1, 1), (2, 1), (3, 1) }, team.Buildings.Select(building => (building.Obj.BuildingTypeId, building.Level)));
            Assert.Equal(new[] { (1, 1), (2, 1) }, App.memory.AeroComponentProjects.Where(project => project.TeamId == 4).Select(project => (project.ComponentTypeId, project.Level)));
            Assert.Equal(new[] { 9, 10 }, App.memory.Finances.Where(finance => finance.TeamId == 4).Select(finance => finance.FinancePeriod.Week));
            Assert.Equal(("New", 4), (team.MangerContract.Manager.Name, team.MangerContract.Manager.ManagerSkills.Count));
            var chassis = team.ChassisProjects.Single();
            Assert.Equal(("New1", 2024, 4), (chassis.Name, chassis.Year, chassis.Types.Count));
            Assert.NotEmpty(chassis.Problems);
            Assert.Equal(new[] { "General", "Media" }, Tabs);
            Assert.Equal("New", Q<TextField>("text-input").value);
        }

        [Fact]
        public void GeneralTabWritesNamePrivateFlagBalanceAndLivery()
        {
            Edit(1);

            Q<TextField>("text-input").value = "McLaren Mercedes";
            Q<Toggle>("checkbox").value = true;
            Type(Q<IntegerField>("text-input"), 2_500_000);
            Q<DropdownField>("dropdown").value = "5";
            Assert.Equal(5, new DisplayTeam(2).CarModelHistory.Livery);
            Save();

            var team = new DisplayTeam(2);
            Assert.Equal(("McLaren Mercedes", true, 2_500_000), (team.Name, team.IsPrivate, team.Balance));
            Assert.Equal("McL1", team.ChassisProjects.Single().Name);
            Assert.Equal(new[] { "Ferrari", "McLaren Mercedes", "Prema" }, Names);
        }

        [Fact]
        public void MediaTabUploadsTheLogosPicksColoursAndShowsTheCar()
        {
            Edit(0, "Media");
            Assert.Equal(Enumerable.Range(1, 12), Q<DropdownField>("dropdown").choices.Select(int.Parse));

            Upload("select-file-button", 0);
            Upload("select-file-button", 3);
            Q<Button>("pick-color-button", 2).Click();
            Q<TextField>("color-input").value = "#00FF00";
            Q<Button>("PickButton").Click();

            Assert.Equal("#00FF00", new DisplayTeam(1).CarModelHistory.Colors["_PaintColor1"]);
            Assert.Equal("00FF00", Q<Label>("line-teams-pilots-value-2", 2).text);
            var preview = In<Image>("tab-teams-media", "teams-car-image").image;
            Assert.Equal((1200, 800), (preview.width, preview.height));
            Save();

            Assert.Equal(new[] { (100, true), (500, false) }, App.runtime.Resources.TeamsLogos.Where(logo => logo.ExternalId == 1).Select(logo => (logo.Width, logo.Colored)));
        }

        [Fact]
        public void BuildingsTabChangesLevelsAndStaffCounts()
        {
            Edit(0, "Buildings");

            In<Button>("tab-teams-facilities", "add-button", 0).Click();
            Type(In<IntegerField>("tab-teams-facilities", "text-input", 2), 12);
            In<Button>("tab-teams-facilities", "remove-button", 1).Click();
            In<Button>("tab-teams-facilities", "add-button", 2).Click();

            var levels = App.memory.TeamBuildings.Where(building => building.TeamId == 1).ToList();
            Assert.Equal(new[] { (1, 3), (2, 1), (3, 1) }, levels.Select(building => (building.BuildingTypeId, building.Level)));
            Assert.Equal(12, levels[0].Staffs.Ordinary.Count);
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(i => In<VisualElement>("tab-teams-facilities", $"blue-indicator-block-{i}").ClassListContains("filled")));
        }

        [Fact]
        public void AeroComponentsTabWritesTheLevelOfEachProject()
        {
            Edit(0, "Aero components");
            Assert.Equal(new[] { "Front wing", "Rear wing" }, root.Query<Label>("line-teams-suppliers-value-1").ToList().Select(label => label.text));

            In<SliderInt>("tab-teams-aero-components", "skill-slider", 1).value = 6;

            Assert.Equal(new[] { 3, 6 }, App.memory.AeroComponentProjects.Select(project => project.Level));
        }

        [Fact]
        public void ChassisTabWritesLevelBlueprintAndTyreTemperatures()
        {
            Edit(0, "Chassis");

            In<SliderInt>("chassis-next-year-level", "skill-slider").value = 7;
            In<SliderInt>("chassis-setup-blueprint", "custom-slider-horizontal", 1).value = 80;
            var table = Q<VisualElement>("chassis-tyre-setup").Query<IntegerField>().ToList();
            Type(table[4], 22);
            Type(table[2], 75);
            Save();

            var chassis = App.memory.ChassisProjects.Single(project => project.TeamId == 1);
            Assert.Equal((7, 50.0, 50.0, 80.0), (chassis.Level, chassis.Angle, chassis.Clearance, chassis.Length));
            Assert.Equal(new[] { (0, 13, 0.75), (14, 22, 0.9), (23, 40, 0.9) }, chassis.Types[0].Temperatures.Select(item => (item.TemperatureRange.First, item.TemperatureRange.Second, item.Coefficient)));
        }

        [Fact]
        public void RemoveAsksThenDeletesTheTeamAndEverythingLinkedToIt()
        {
            Q<Button>("cancel-button", 0).Click();
            Assert.Equal("Remove the team Ferrari with its contracts, buildings, projects, finances and manager?", Q<VisualElement>("container").Q<Label>().text);
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "McLaren", "Prema" }, Names);
            Assert.DoesNotContain(App.memory.TeamBuildings, item => item.TeamId == 1);
            Assert.DoesNotContain(App.memory.AeroComponentProjects, item => item.TeamId == 1);
            Assert.Equal(new[] { 2 }, App.memory.ChassisProjects.Select(item => item.TeamId));
            Assert.Equal(new[] { 2, 3 }, App.memory.Finances.Select(item => item.TeamId));
            Assert.Equal(new[] { 2, 3 }, App.memory.TeamChampionships.Select(item => item.TeamId));
            Assert.Empty(App.memory.Managers);
            Assert.Empty(App.memory.ManagerContracts);
            Assert.Empty(App.memory.ManagerSkills);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeTheEdit()
        {
            Edit(0, "Aero components");
            In<SliderInt>("tab-teams-aero-components", "skill-slider", 0).value = 9;

            In<Button>("tab-bottom-buttons", "CancelButton").Click();

            Assert.Equal(new[] { 3, 2 }, App.memory.AeroComponentProjects.Select(project => project.Level));
            Assert.Equal(new[] { "Ferrari", "McLaren", "Prema" }, Names);
        }

        [Fact]
        public void PlayableChampionshipTabsShowOnlyForItsTeams()
        {
            Edit(2);
            Assert.Equal(new[] { "General", "Media" }, Tabs);

            In<Button>("tab-bottom-buttons", "CancelButton").Click();
            Edit(0);
            Assert.Equal(new[] { "General", "Media", "Buildings", "Aero components", "Chassis" }, Tabs);
        }

        [Fact]
        public void SaveRefusesAnEmptyOrATakenName()
        {
            Edit(1);

            Q<TextField>("text-input").value = "Ferrari";
            Save();
            Assert.Equal(new[] { "The name of the team must be unique" }, Errors);

            Q<TextField>("text-input").value = " ";
            Save();
            Assert.Equal(new[] { "The name cannot be empty" }, Errors);
            Assert.Equal("McLaren", new DisplayTeam(2).Name);
        }

        [Fact]
        public void BuildingLevelsStayWithinTheirLimitsAndStaffWithinTheLevels()
        {
            Edit(0, "Buildings");
            var topStaff = In<IntegerField>("tab-teams-facilities", "text-input", 0);

            Type(topStaff, 99);
            Assert.Equal(2, topStaff.value);
            foreach (var _ in Enumerable.Range(0, 5)) In<Button>("tab-teams-facilities", "add-button", 0).Click();
            Type(topStaff, 99);
            Assert.Equal(5, topStaff.value);
            foreach (var _ in Enumerable.Range(0, 2)) In<Button>("tab-teams-facilities", "remove-button", 1).Click();

            Assert.Equal(new[] { 5, 1 }, App.memory.TeamBuildings.Select(building => building.Level));
            Assert.All(Q<VisualElement>("line-teams-facilities_staffs", 2).Children(),
                line => Assert.True(line.ClassListContains("hide__display")));
        }

        [Fact]
        public void ChassisEffectivenessIsBestAtEachParameterBlueprint()
        {
            Edit(0, "Chassis");
            var sliders = root.Query<SliderInt>().ToList().Where(slider => slider.name.StartsWith("custom-slider")).ToList();

            sliders[0].value = 90;
            sliders[1].value = 10;
            sliders[2].value = 50;

            var effectiveness = root.Query<Label>("chassis-parameter-value-text").ToList().Select(label => label.text).ToArray();
            Assert.Equal(new[] { "63%", "60%", "100%", "38%" }, effectiveness);
            var chassis = App.memory.ChassisProjects[0];
            Assert.Equal(new[] { 0.63, 0.6, 1, 0.38 }, chassis.Parameters.Select(parameter => parameter.Value));
            Assert.Equal((33.0, 33), (chassis.GreenZone.Value, chassis.ImprovedGreenZone));
            Assert.Equal("2.7 °", Q<Label>("chassis-setup-blueprint-slope-angle-text").text);
        }
    }
}
