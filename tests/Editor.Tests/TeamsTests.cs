/*
 * Drives the editor's Teams screen: a team list plus a tabbed editor covering general data, media,
 * buildings, manager, drivers, staff, suppliers, aero components, chassis and sponsors. Database
 * builds the fixture, which the constructor opens and the media test opens again. Tests act
 * through UI controls, then check App.memory, App.runtime.Resources, DisplayTeam and
 * DisplayManager views, list labels and indicator colour classes. Pick, Details and Set walk the
 * two-step contract flow of the contract tabs: search popup, first match, then dropdowns in the
 * contract-details popup. Type runs coroutines so a debounced integer field acts before
 * assertions.
 */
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
using Models.Person;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.Sponsor;
using Models.Suppliers.Brakes;
using Models.Suppliers.Engine;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using Models.Suppliers.Suspension;
using Models.Suppliers.Tyre;
using Models.Team;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    /// <summary>
    /// xUnit creates an instance per Fact, so Database is rebuilt and opened afresh for every test.
    /// </summary>
    public class TeamsTests : ScreenTests
    {
        /// <summary>A database of three teams, two of them in the playable championship, with buildings, aero and
        /// chassis projects, a manager, drivers, staff, a supplier of each type and a sponsor for Ferrari, and
        /// drivers, staff, suppliers and sponsors free to sign.</summary>
        public static Memory Database()
        {
            // Week 10 of 2024 is the current date; the new-team test expects finance periods for
            // weeks 9 and 10, and contract first years default to 2024.
            var memory = new Memory { Date = new Date { Year = 2024, Week = 10 }, ReferenceYear = 2024 };
            memory.Nations.AddRange(new[] { new Nation { Id = 1, Name = "Great Britain" }, new Nation { Id = 2, Name = "Italy" } });
            memory.Tracks.Add(new Track { Id = 1, Shortcode = "ITA", Country = "Italy" });
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula", Playable = true });
            memory.Championships.Add(new Championship { Id = 2, Name = "Junior" });
            // Three building types with ids 1 to 3, five MaxStaffCount entries and MinLevel 1. The
            // level test keeps levels between 1 and 5, and its Top staff clamps fit Top's 10 from
            // Conditions taken as a percentage of MaxStaffCount at the level: 10% of 20 gives 2 at
            // level 2, and 10% of 50 gives 5 at level 5.
            memory.BuildingTypes.AddRange(new[] { "ResearchCenter", "WindTunnel", "Factory" }.Select((name, index) => new BuildingType
                { Id = index + 1, Name = name, Position = index + 1, MaxStaffCount = new List<int> { 10, 20, 30, 40, 50 }, MinLevel = 1 }));
            memory.AeroComponentTypes.AddRange(new[] { new AeroComponentType { Id = 1, LangCode = "FrontWing" }, new AeroComponentType { Id = 2, LangCode = "RearWing" } });
            // Balances of 5,000,000, 3,000,000 and 200,000 are shown in the list as "$5M", "$3M"
            // and "$200,000".
            foreach (var (id, name, championship, balance) in new[] { (1, "Ferrari", 1, 5_000_000), (2, "McLaren", 1, 3_000_000), (3, "Prema", 2, 200_000) })
            {
                // Every team gets TeamLevel 3, an empty HiringDriversInSeason map and three paint
                // colours; the media test changes _PaintColor1, and its label shows the value
                // without the "#".
                memory.AllTeams.Add(new Team
                {
                    Id = id, Balance = balance, TeamLevel = 3, HiringDriversInSeason = new Dictionary<int, Dictionary<Models.Person.Driver.DriverRole, bool>>(),
                    TeamHistories = new List<TeamHistory> { new TeamHistory { Name = name, YearStart = 1950, YearEnd = 2100 } },
                    CarModelHistories = new Dictionary<int, CarModelHistory>
                    {
                        [int.MinValue] = new CarModelHistory { CarOvalBgColor = "#FF0000", CarOvalTextColor = "#FFFFFF", Colors = new Dictionary<string, string> { ["_PaintColor1"] = "#FF0000", ["_PaintColor2"] = "#FFFF00", ["_PaintColor3"] = "#000000" } }
                    }
                });
                // Teams 1 and 2 join the playable championship 1 and team 3 the other one, so only
                // teams 1 and 2 get the full set of tabs.
                memory.TeamChampionships.Add(new TeamChampionship { Id = id, TeamId = id, ChampId = championship, Year = 2024 });
                // One finance record per team at week 9; removing team 1 must leave those of teams
                // 2 and 3.
                memory.Finances.Add(new Models.Finance.Finance { Id = id, TeamId = id, FinancePeriod = new Date { Year = 2024, Week = 9 } });
            }
            // Team 1's building type 1 is at level 2 with 1 top and 5 ordinary staff, its type 2
            // is at level 1, and it has no type 3 record; the Buildings test still expects a type
            // 3 building at level 1 after its edits.
            memory.TeamBuildings.Add(new TeamBuilding { Id = 1, TeamId = 1, BuildingTypeId = 1, Level = 2, Staffs = new BuildingStaffs { Top = new BuildingStaff { Count = 1 }, Ordinary = new BuildingStaff { Count = 5 } } });
            memory.TeamBuildings.Add(new TeamBuilding { Id = 2, TeamId = 1, BuildingTypeId = 2, Level = 1 });
            // Team 1's two aero projects, at levels 3 and 2.
            memory.AeroComponentProjects.Add(new AeroComponentProject { Id = 1, TeamId = 1, ComponentTypeId = 1, Level = 3 });
            memory.AeroComponentProjects.Add(new AeroComponentProject { Id = 2, TeamId = 1, ComponentTypeId = 2, Level = 2 });
            // Only teams 1 and 2 get a chassis project, each with the three blueprint values at
            // 50, a green zone of 30, and two tyre types whose ranges 0–13, 14–25 and 26–40 all
            // carry coefficient 0.9.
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
            // The only manager, under contract with team 1; team 2 has none, which the
            // manager-creation test relies on.
            memory.Managers.Add(new Manager { Id = 1, Name = "Fred Vasseur", Birthday = new DateTime(1968, 5, 28), SetFaceID = new Dictionary<string, int>
                { ["Gender"] = 1, ["Race"] = 1, ["Cheeks"] = 1, ["Style"] = 0, ["Hairstyle"] = 1, ["Color"] = 0, ["Body"] = 1, ["Nose"] = 1, ["Eyes"] = 1 } });
            memory.ManagerContracts.Add(new ManagerContract { Id = 1, ManagerId = 1, TeamId = 1, YearStart = 2023, YearEnd = 2026, Active = true });
            // One skill per ManagerSkillType value, valued 5 plus its index; the manager test
            // moves skill index 1 to 9.
            memory.ManagerSkills.AddRange(Enum.GetValues(typeof(ManagerSkillType)).Cast<ManagerSkillType>()
                .Select((type, index) => new ManagerSkill { Id = index + 1, ManagerId = 1, Type = type, Value = new ParameterValue(5 + index, 10, 1) }));
            // Team 1 has a first driver to 2025 and a second driver to 2024, team 2 has a first
            // driver to 2026, and driver 4 is free, since team 0 adds no contract. Hence team 1's
            // driver indicators start as "GG-", "G--" and "---".
            foreach (var (id, name, team, role, end) in new[] { (1, "Charles Leclerc", 1, DriverRole.FirstDriver, 2025), (2, "Carlos Sainz", 1, DriverRole.SecondDriver, 2024),
                         (3, "Lando Norris", 2, DriverRole.FirstDriver, 2026), (4, "Oliver Bearman", 0, DriverRole.ReserveDriver, 0) })
            {
                memory.Drivers.Add(new Driver { Id = id, Name = name, NationId = 1, Birthday = new DateTime(2000, 1, 1), SetFaceID = new Dictionary<string, int>() });
                if (team > 0) memory.DriverContracts.Add(new DriverContract { Id = id, DriverId = id, TeamId = team, DriverRole = role, YearStart = 2024, YearEnd = end, Active = true });
            }
            memory.Skills.Add(new Skill { Id = 1, LangCode = "Level", SkillType = "Staff" });
            memory.StaffRoles.AddRange(new[] { "AeroEngineer", "ProdEngineer", "Marketing" }.Select((code, index) => new StaffRole { Id = index + 1, LangCode = code }));
            // Team 1 holds staff 1 in role 1 to 2025 and staff 2 in role 2 to 2024; staff 3 is
            // free in role 1, and staff 4 works for team 2. Every contract has IsLeader set.
            foreach (var (id, name, role, team, end) in new[] { (1, "Enrico Cardile", 1, 1, 2025), (2, "James Allison", 2, 1, 2024), (3, "Adrian Newey", 1, 0, 0), (4, "Zak Brown", 3, 2, 2025) })
            {
                memory.Staffs.Add(new Staff { Id = id, Name = name, RoleId = role, NationId = 1, Birthday = new DateTime(1970, 1, 1), SetFaceID = new Dictionary<string, int>() });
                memory.StaffSkills.Add(new StaffSkill { Id = id, StaffId = id, SkillId = 1, Value = new ParameterValue(5 + id, 10, 1) });
                if (team > 0) memory.StaffContracts.Add(new StaffContract { Id = id, StaffId = id, TeamId = team, YearStart = 2024, YearEnd = end, Active = true, IsLeader = true });
            }
            // Two engine companies with one 2024 project each; team 1 has a works contract with
            // the first and team 2 a client contract with the second.
            foreach (var (id, name) in new[] { (1, "Ferrano"), (2, "Mercer") })
            {
                memory.EngineCompanies.Add(new EngineCompany { Id = id, Name = name, Finance = 5 });
                memory.EngineLevels.Add(new EngineProject { Id = id, EngineId = id, Year = 2024, Power = new ParameterValue(8, 10, 1),
                    Reliability = new ParameterValue(7, 10, 1), Heating = new ParameterValue(6, 10, 1), FuelEconomy = new ParameterValue(5, 10, 1) });
            }
            memory.TyreCompanies.Add(new TyreCompany { Id = 1, Name = "Pirelli", Finance = 7 });
            memory.TyreProjects.Add(new TyreProject { Id = 1, CompanyId = 1, Parameters = new[] { "Soft", "Hard", "Intermediate", "Wet" }
                .ToDictionary(item => item, _ => new TyreParam { Performance = new ParameterValue(6, 10, 1), WearResistance = new ParameterValue(4, 10, 1) }) });
            memory.BrakesCompanies.Add(new BrakesCompany { Id = 1, Name = "Brembo", Finance = 8 });
            memory.BrakesProjects.Add(new BrakesProject { Id = 1, CompanyId = 1, Quality = 9, Reliability = 7 });
            memory.HydraulicsCompanies.Add(new HydraulicsCompany { Id = 1, Name = "Moog", Finance = 6 });
            memory.HydraulicsProjects.Add(new HydraulicsProject { Id = 1, CompanyId = 1, Quality = 7, Reliability = 8 });
            memory.GearboxCompanies.Add(new GearboxCompany { Id = 1, Name = "Xtrac", Finance = 7 });
            memory.GearboxProjects.Add(new GearboxProject { Id = 1, CompanyId = 1, Quality = 8, Reliability = 6 });
            memory.SuspensionCompanies.Add(new SuspensionCompany { Id = 1, Name = "Ohlins", Finance = 5 });
            memory.SuspensionProjects.Add(new SuspensionProject { Id = 1, CompanyId = 1, Quality = 6, Reliability = 5 });
            // Team 1 has engine, tyre and brakes contracts but none for hydraulics, gearbox or
            // suspension, which leaves room for the hydraulics contract the Suppliers test adds.
            memory.EngineContracts.Add(new EngineContract { Id = 1, ComponentId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true, Type = ContractType.Work });
            memory.TyreContracts.Add(new TyreContract { Id = 1, TyreId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2024, Active = true });
            memory.BrakesContracts.Add(new BrakesContract { Id = 1, ComponentId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2026, Active = true, Salary = 80_000 });
            memory.EngineContracts.Add(new EngineContract { Id = 2, ComponentId = 2, TeamId = 2, YearStart = 2024, YearEnd = 2024, Active = true, Type = ContractType.Client });
            memory.SponsorPlaces.AddRange(new[] { new SponsorPlace { Id = 1, Name = "A" }, new SponsorPlace { Id = 2, Name = "B" } });
            memory.Sponsors.AddRange(new[] { new Sponsor { Id = 1, Name = "Shell", Finance = 5 }, new Sponsor { Id = 2, Name = "Santander", Finance = 5 } });
            // Sponsor 1 pays team 1 at place 1 (A) over 2024–2025, while sponsor 2 is free to
            // sign.
            memory.SponsorContracts.Add(new SponsorContract { Id = 1, SponsorId = 1, TeamId = 1, PlaceId = 1, Sponsorship = 1_000_000, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.Conditions["Contract"] = new ConditionGroup
            {
                ["Driver"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } }, Values = { ["Step"] = new ConditionValue { Value = 10 } } },
                ["Staff"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } } },
                ["Component"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } } },
                ["Sponsorship"] = new ConditionValues { Coefficients = { ["Engine"] = new ConditionValue { Value = 10000 }, ["Tyre"] = new ConditionValue { Value = 10000 } } }
            };
            memory.Conditions["Sponsor"] = new ConditionGroup { ["Search"] = new ConditionValues { Values = { ["MaxSponsorship"] = new ConditionValue { Value = 5000000 } } } };
            // Place coefficients are 0.3 for A and 0.2 for B. With the 17,500,000 offer shown for
            // sponsor 2, picking both places gives 17,500,000 × 0.3 = 5,250,000 and × 0.2 =
            // 3,500,000, and the bar at 50 fits 0.3 + 0.2.
            memory.Conditions["Negotiation"] = new ConditionGroup { ["Sponsors"] = new ConditionValues { Coefficients = { ["A"] = new ConditionValue { Value = 0.3 }, ["B"] = new ConditionValue { Value = 0.2 } } } };
            // Staff shares per category; an Ordinary count of 12 accepted at level 3 stays within
            // 60% of 30, which is 18.
            memory.Conditions["Building"] = new ConditionGroup
            {
                ["Staffs"] = new ConditionValues { Values = { ["Top"] = new ConditionValue { Value = 10 }, ["Expert"] = new ConditionValue { Value = 20 }, ["Ordinary"] = new ConditionValue { Value = 60 }, ["Trainer"] = new ConditionValue { Value = 10 } } }
            };
            // Blueprint ranges are Angle 0–3, Clearance 33–63 and Length 200–400. The slope label
            // "2.7 °" after the first slider moves to 90 fits 90% of the Angle range.
            memory.Conditions["Chassis"] = new ConditionGroup
            {
                ["ChassisCharacteristics"] = new ConditionValues { Ranges = { ["Angle"] = new Pair<double, double>(0, 3), ["Clearance"] = new Pair<double, double>(33, 63), ["Length"] = new Pair<double, double>(200, 400) } }
            };
            return memory;
        }

        public TeamsTests()
        {
            // Every test starts on the Teams list of a fresh Database.
            Open(Database(), "Teams");
        }

        /// <summary>
        /// First-column labels of the team list, in line order.
        /// </summary>
        private string[] Names => root.Query<Label>("line-teams-list-value-1").ToList().Select(label => label.text).ToArray();

        private string[] Tabs => root.Query<Button>("tab-header").ToList().Select(header => header.text).ToArray();

        /// <summary>Types a value in an integer field and lets its debounce run.</summary>
        private static void Type(IntegerField field, int value)
        {
            // RunUntilIdle lets the field's debounced handler run now, so the clamping and memory
            // writes it triggers are visible to the next assertion.
            field.value = value;
            Coroutines.RunUntilIdle();
        }

        /// <summary>Searches a name in a tab's search popup, selects the first line and goes on to the contract details.</summary>
        private void Pick(string tab, string popup, string search)
        {
            // Lookups are scoped to the tab, so a popup of the same name in another tab is not
            // matched.
            var window = Q<VisualElement>(tab).Q<VisualElement>(popup);
            window.Q<TextField>("text-input").value = search;
            window.Q<Button>("SearchButton").Click();
            // The first radio picks the first match; each search used here matches one line.
            window.Q<RadioButton>("radio").value = true;
            window.Q<Button>("SaveButton").Click();
        }

        private VisualElement Details(string tab) => Q<VisualElement>(tab).Q<VisualElement>("popup-window__contract-details");

        /// <summary>
        /// Dropdowns are addressed by their order inside the details popup, and that order differs
        /// by tab. On Drivers, 0 is the role, 1 the salary, 4 the last year, 5 the signing bonus, 6
        /// the bonus type and 7 the bonus value; on Staff, 0 is the salary and 2 the last year.
        /// </summary>
        private void Set(string tab, int dropdown, string value) => Details(tab).Query<DropdownField>("dropdown").ToList()[dropdown].value = value;

        /// <summary>The colour of an indicator in each year: G green, R red, - none.</summary>
        private string Indicators(string tab, int indicator) => string.Concat(Q<VisualElement>(tab).Query<VisualElement>($"indicator-{indicator}").ToList()
            .Select(item => item.ClassListContains("filled-green") ? 'G' : item.ClassListContains("filled-red") ? 'R' : '-'));

        [Fact]
        public void ListShowsEveryTeamAndSearchFiltersByName()
        {
            // Championship names and formatted balances follow the team order.
            Assert.Equal(new[] { "Ferrari", "McLaren", "Prema" }, Names);
            Assert.Equal(new[] { "Formula", "Formula", "Junior" }, root.Query<Label>("line-teams-list-value-2").ToList().Select(label => label.text));
            Assert.Equal(new[] { "$5M", "$3M", "$200,000" }, root.Query<Label>("line-teams-list-value-3").ToList().Select(label => label.text));

            Q<TextField>("SearchField").value = "LAR";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "McLaren" }, Names);

            // Typing alone does not filter: after this text and a refresh without pressing Search,
            // the list still shows only team 2.
            Q<TextField>("SearchField").value = "FER";
            Q<ListView>("main-screen-content-scroll").RefreshItems();

            Assert.Equal(new[] { "McLaren" }, Names);
        }

        [Fact]
        public void AddOpensACompleteNewTeamInTheEditor()
        {
            Q<Button>("AddButton").Click();

            // DisplayTeam(4) reads the team added under the next id.
            var team = new DisplayTeam(4);
            // New-team defaults: name "New", balance 1,000,000 and TeamLevel 1, with all three
            // paint colours white and the "Body-1" uniform.
            Assert.Equal(("New", 1_000_000, 1), (team.Name, team.Balance, team.Obj.TeamLevel));
            Assert.Equal(new[] { "#FFFFFF", "#FFFFFF", "#FFFFFF" }, team.CarModelHistory.Colors.Values);
            Assert.Equal("Body-1", team.DriverUniform);
            // One building per type at level 1, and one aero project per component type at level
            // 1.
            Assert.Equal(new[] { (1, 1), (2, 1), (3, 1) }, team.Buildings.Select(building => (building.Obj.BuildingTypeId, building.Level)));
            Assert.Equal(new[] { (1, 1), (2, 1) }, App.memory.AeroComponentProjects.Where(project => project.TeamId == 4).Select(project => (project.ComponentTypeId, project.Level)));
            // Finance records for week 9 and the current week 10.
            Assert.Equal(new[] { 9, 10 }, App.memory.Finances.Where(finance => finance.TeamId == 4).Select(finance => finance.FinancePeriod.Week));
            // A new manager named "New" with four skills comes with the team.
            Assert.Equal(("New", 4), (team.MangerContract.Manager.Name, team.MangerContract.Manager.ManagerSkills.Count));
            var chassis = team.ChassisProjects.Single();
            // The chassis name fits the team name's first three letters plus "1", giving "New1"
            // here; it is for 2024, with four tyre types and a non-empty Problems list.
            Assert.Equal(("New1", 2024, 4), (chassis.Name, chassis.Year, chassis.Types.Count));
            Assert.NotEmpty(chassis.Problems);
            // The new team is in no playable championship, so only three tabs are shown.
            Assert.Equal(new[] { "General", "Media", "Drivers" }, Tabs);
            Assert.Equal("New", Q<TextField>("text-input").value);
        }

        [Fact]
        public void GeneralTabWritesNamePrivateFlagBalanceAndLivery()
        {
            Edit(1);

            Q<TextField>("text-input").value = "McLaren Mercedes";
            // The checkbox is the private flag.
            Q<Toggle>("checkbox").value = true;
            // This query reaches the balance field, the first IntegerField named text-input.
            Type(Q<IntegerField>("text-input"), 2_500_000);
            Q<DropdownField>("dropdown").value = "5";
            // The livery reaches the car model history before Save.
            Assert.Equal(5, new DisplayTeam(2).CarModelHistory.Livery);
            Save();

            var team = new DisplayTeam(2);
            Assert.Equal(("McLaren Mercedes", true, 2_500_000), (team.Name, team.IsPrivate, team.Balance));
            // Saving renamed the chassis from "CH1" to the new name's first three letters plus
            // "1".
            Assert.Equal("McL1", team.ChassisProjects.Single().Name);
            Assert.Equal(new[] { "Ferrari", "McLaren Mercedes", "Prema" }, Names);
        }

        [Fact]
        public void MediaTabUploadsTheLogosPicksColoursAndShowsTheCar()
        {
            Edit(0, "Media");
            // Livery choices run from 1 to 12.
            Assert.Equal(Enumerable.Range(1, 12), Q<DropdownField>("dropdown").choices.Select(int.Parse));

            // The first and fourth file buttons end as two logos of team 1: one 100 wide and
            // coloured, one 500 wide and not coloured.
            Upload("select-file-button", 0);
            Upload("select-file-button", 3);
            // Colour button 2 edits _PaintColor1; memory stores "#00FF00" while the label shows
            // "00FF00".
            Q<Button>("pick-color-button", 2).Click();
            Q<TextField>("color-input").value = "#00FF00";
            Q<Button>("PickButton").Click();

            Assert.Equal("#00FF00", new DisplayTeam(1).CarModelHistory.Colors["_PaintColor1"]);
            Assert.Equal("00FF00", Q<Label>("line-teams-pilots-value-2", 2).text);
            // The car preview renders at 1200 by 800.
            var preview = In<Image>("tab-teams-media", "teams-car-image").image;
            Assert.Equal((1200, 800), (preview.width, preview.height));
            Save();

            Assert.Equal(new[] { (100, true), (500, false) }, App.runtime.Resources.TeamsLogos.Where(logo => logo.ExternalId == 1).Select(logo => (logo.Width, logo.Colored)));

            // Existing SponsorsScene objects are destroyed and the screen is reopened on a fresh
            // database, so the assertion can only pass if opening team 2's Media tab brings back a
            // SponsorsScene holding a CarModel.
            foreach (var scene in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(item => item.name == "SponsorsScene")) UnityEngine.Object.Destroy(scene);
            Open(Database(), "Teams");
            Edit(1, "Media");
            Assert.NotNull(GameObject.Find("SponsorsScene").transform.FindComponentByName<CarModel.CarRuntime>("CarModel"));
        }

        [Fact]
        public void BuildingsTabChangesLevelsAndStaffCounts()
        {
            Edit(0, "Buildings");

            // Add on building 0 raises team 1's type 1 building from level 2 to level 3.
            In<Button>("tab-teams-facilities", "add-button", 0).Click();
            // Field index 2 is that building's Ordinary count; 12 is within the level 3 limit.
            Type(In<IntegerField>("tab-teams-facilities", "text-input", 2), 12);
            // Remove on the type 2 building at level 1 leaves it at MinLevel 1.
            In<Button>("tab-teams-facilities", "remove-button", 1).Click();
            In<Button>("tab-teams-facilities", "add-button", 2).Click();

            var levels = App.memory.TeamBuildings.Where(building => building.TeamId == 1).ToList();
            Assert.Equal(new[] { (1, 3), (2, 1), (3, 1) }, levels.Select(building => (building.BuildingTypeId, building.Level)));
            Assert.Equal(12, levels[0].Staffs.Ordinary.Count);
            // Three of the five blue blocks are filled, matching the first building's level of 3.
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(i => In<VisualElement>("tab-teams-facilities", $"blue-indicator-block-{i}").ClassListContains("filled")));
            // The tab's buttons only ever read "-" or "+".
            Assert.Equal(new[] { "-", "+" }, Q<VisualElement>("tab-teams-facilities").Query<Button>().ToList().Select(button => button.text).Distinct());
        }

        [Fact]
        public void AeroComponentsTabWritesTheLevelOfEachProject()
        {
            Edit(0, "Aero components");
            // Component type LangCodes appear as titles, in type order.
            Assert.Equal(new[] { "Front wing", "Rear wing" }, Q<VisualElement>("tab-teams-aero-components").Query<Label>("line-teams-suppliers-value-1").ToList().Select(label => label.text));

            // Slider 1 is the second project, and it writes to memory before any Save.
            In<SliderInt>("tab-teams-aero-components", "skill-slider", 1).value = 6;

            Assert.Equal(new[] { 3, 6 }, App.memory.AeroComponentProjects.Select(project => project.Level));
        }

        [Fact]
        public void ChassisTabWritesLevelBlueprintAndTyreTemperatures()
        {
            Edit(0, "Chassis");

            // The next-year level slider sets the chassis Level to 7.
            In<SliderInt>("chassis-next-year-level", "skill-slider").value = 7;
            // Blueprint slider 1 is the Length, stored as the slider value 80, while Angle and
            // Clearance stay at 50.
            In<SliderInt>("chassis-setup-blueprint", "custom-slider-horizontal", 1).value = 80;
            var table = Q<VisualElement>("chassis-tyre-setup").Query<IntegerField>().ToList();
            // 22 ends the first tyre type's middle range at 22, and the last range then starts at
            // 23.
            Type(table[4], 22);
            // 75 becomes the first range's coefficient 0.75, while the other ranges keep 0.9.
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
            // Remove button 0 targets team 1, and the prompt lists what is deleted with it.
            Assert.Equal("Remove the team Ferrari with its contracts, buildings, projects, finances and manager?", Q<VisualElement>("container").Q<Label>().text);
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "McLaren", "Prema" }, Names);
            // Everything tied to team 1 goes: buildings, aero and chassis projects, finances, its
            // championship entry, its manager with contract and skills, and every contract of
            // every kind. Team 2's records remain.
            Assert.DoesNotContain(App.memory.TeamBuildings, item => item.TeamId == 1);
            Assert.DoesNotContain(App.memory.AeroComponentProjects, item => item.TeamId == 1);
            Assert.Equal(new[] { 2 }, App.memory.ChassisProjects.Select(item => item.TeamId));
            Assert.Equal(new[] { 2, 3 }, App.memory.Finances.Select(item => item.TeamId));
            Assert.Equal(new[] { 2, 3 }, App.memory.TeamChampionships.Select(item => item.TeamId));
            Assert.Empty(App.memory.Managers);
            Assert.Empty(App.memory.ManagerContracts);
            Assert.Empty(App.memory.ManagerSkills);
            Assert.Equal(new[] { 2 }, App.memory.DriverContracts.Select(item => item.TeamId));
            Assert.Equal(new[] { 2 }, App.memory.StaffContracts.Select(item => item.TeamId));
            Assert.Equal(new[] { 2 }, App.memory.EngineContracts.Select(item => item.TeamId));
            Assert.Empty(App.memory.TyreContracts);
            Assert.Empty(App.memory.BrakesContracts);
            Assert.Empty(App.memory.SponsorContracts);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeTheEdit()
        {
            Edit(0, "Aero components");
            In<SliderInt>("tab-teams-aero-components", "skill-slider", 0).value = 9;
            // The Drivers tab's remove button is reached without switching to that tab, and
            // contract 1 leaves App.memory at once.
            In<Button>("tab-teams-drivers", "cancel-button", 0).Click();
            Assert.Equal(new[] { 2, 3 }, App.memory.DriverContracts.Select(contract => contract.Id));

            // Cancel restores aero levels 3 and 2, contracts 1, 2 and 3, and the list.
            In<Button>("tab-bottom-buttons", "CancelButton").Click();

            Assert.Equal(new[] { 3, 2 }, App.memory.AeroComponentProjects.Select(project => project.Level));
            Assert.Equal(new[] { 1, 2, 3 }, App.memory.DriverContracts.Select(contract => contract.Id));
            Assert.Equal(new[] { "Ferrari", "McLaren", "Prema" }, Names);
        }

        [Fact]
        public void ManagerTabWritesFacePhotoNameBirthDateAndSkills()
        {
            Edit(0, "Manager");

            // Right arrow 1 moves the Cheeks face part from 1 to 2.
            In<Button>("appearance-selection-elements", "arrow-right-button", 1).Click();
            Upload();
            In<TextField>("tab-staff-general-lines", "text-input").value = "Frederic Vasseur";
            // Dropdown 2 is the birth year.
            In<DropdownField>("tab-staff-general-lines", "dropdown", 2).value = "1970";
            In<SliderInt>("tab-staff-general-lines", "skill-slider", 1).value = 9;
            // Face and skill changes reach App.memory before Save.
            Assert.Equal((2, 9), (App.memory.Managers[0].SetFaceID["Cheeks"], (int)App.memory.ManagerSkills[1].Value));
            Save();

            var manager = App.memory.Managers[0];
            Assert.Equal(("Frederic Vasseur", 1970), (manager.Name, manager.Birthday.Year));
            // The uploaded photo is kept at 300 by 300 and read back through DisplayManager.
            Assert.Equal((300, 300), (new DisplayManager(1).AvatarImage.Texture.width, new DisplayManager(1).AvatarImage.Texture.height));

            Edit(0, "Manager");
            // Cancelling the photo and saving leaves the manager with no avatar.
            Q<Button>("driver-photo-cancel-button").Click();
            Save();
            Assert.Null(new DisplayManager(1).AvatarImage);
        }

        [Fact]
        public void ManagerTabGivesATeamWithoutAManagerANewOne()
        {
            // Team 2 has no manager, and opening this tab alone creates one.
            Edit(1, "Manager");

            var contract = App.memory.ManagerContracts.Single(item => item.TeamId == 2);
            // The new manager is named "New" and has a contract from 2024 whose last year is
            // int.MaxValue, plus one skill row per skill type (four here).
            Assert.Equal(("New", 2024, int.MaxValue), (App.memory.Managers.Single(item => item.Id == contract.ManagerId).Name, contract.YearStart, contract.YearEnd));
            Assert.Equal(4, App.memory.ManagerSkills.Count(skill => skill.ManagerId == contract.ManagerId));
            Assert.Equal("New", In<TextField>("tab-staff-general-lines", "text-input").value);
        }

        [Fact]
        public void DriversTabAddsAContractThroughBothPopupsAndRemovesOne()
        {
            Edit(0, "Drivers");

            In<Button>("tab-teams-drivers", "AddButton").Click();
            Pick("tab-teams-drivers", "popup-window__drivers", "bear");
            Assert.Equal("Contract with Oliver Bearman", Details("tab-teams-drivers").Q<Label>("contract-details-heading").text);
            // Role, salary, last year, signing bonus, bonus type and bonus value are set by index;
            // the first year stays at 2024.
            Set("tab-teams-drivers", 0, "Reserve driver");
            Set("tab-teams-drivers", 1, "$10,000");
            Set("tab-teams-drivers", 4, "2025");
            Set("tab-teams-drivers", 5, "$15,000");
            Set("tab-teams-drivers", 6, "Win");
            Set("tab-teams-drivers", 7, "$20,000");
            Details("tab-teams-drivers").Q<Button>("save-button").Click();

            var contract = App.memory.DriverContracts.Last();
            // The contract type defaults to Team.
            Assert.Equal((4, 1, DriverRole.ReserveDriver, ContractType.Team), (contract.DriverId, contract.TeamId, contract.DriverRole, contract.Type));
            Assert.Equal((10_000, 15_000, 2024, 2025), (contract.Salary, contract.SigningBonus, contract.YearStart, contract.YearEnd));
            // One bonus row, built from dropdowns 6 and 7.
            Assert.Equal(new[] { (BonusType.Win, 20_000) }, contract.Bonuses.Select(bonus => (bonus.Type, bonus.Value)));
            // Indicator 3 goes green for 2024 and 2025, the years the reserve contract covers.
            Assert.Equal("GG-", Indicators("tab-teams-drivers", 3));

            // Remove button 1 is the second driver line, contract 2.
            In<Button>("tab-teams-drivers", "cancel-button", 1).Click();

            Assert.Equal(new[] { "Charles Leclerc", "Oliver Bearman" }, Q<VisualElement>("tab-teams-drivers").Query<Label>("line-teams-drivers-value-1").ToList().Select(label => label.text));
            Assert.Equal(new[] { 1, 3, 4 }, App.memory.DriverContracts.Select(item => item.Id));
            // With contract 2 gone, indicator 2 shows no colour in its first two years.
            Assert.Equal("--", Indicators("tab-teams-drivers", 2).Substring(0, 2));
        }

        [Fact]
        public void StaffsTabAddsAContractToARoleAndRemovesOne()
        {
            Edit(0, "Staff");

            // Add button 0 belongs to the first role block, role 1; the search then finds the free
            // staff 3.
            In<Button>("tab-teams-staff", "AddButton", 0).Click();
            Pick("tab-teams-staff", "popup-window__staff", "newey");
            // On the Staff tab, dropdown 0 is the salary and 2 the last year.
            Set("tab-teams-staff", 0, "$20,000");
            Set("tab-teams-staff", 2, "2026");
            Details("tab-teams-staff").Q<Button>("save-button").Click();

            var contract = App.memory.StaffContracts.Last();
            Assert.Equal((3, 1, 20_000, 2024, 2026, true), (contract.StaffId, contract.TeamId, contract.Salary, contract.YearStart, contract.YearEnd, contract.IsLeader));
            Assert.Equal(new[] { "Enrico Cardile", "Adrian Newey" }, Q<VisualElement>("tab-teams-staff-block-content", 0).Query<Label>("line-teams-drivers-value-1").ToList().Select(label => label.text));
            // Role 1 now has two leaders in 2024 and 2025 (staff 1 to 2025 and staff 3 to 2026),
            // which turns those years red; 2026 has one leader and is green.
            Assert.Equal("RRG", Indicators("tab-teams-staff", 1));
            Assert.Equal(new[] { "Remove", "Add" }, Q<VisualElement>("tab-teams-staff__lines").Query<Button>().ToList().Select(button => button.text).Distinct());

            // Remove button 2 is the third line, staff 2's contract in role 2.
            In<Button>("tab-teams-staff", "cancel-button", 2).Click();

            Assert.Equal(new[] { 1, 3 }, App.memory.StaffContracts.Where(item => item.TeamId == 1).Select(item => item.StaffId));
            // Role 2 is left with no contract, so its indicator shows nothing.
            Assert.Equal("---", Indicators("tab-teams-staff", 2));
        }

        [Fact]
        public void SuppliersTabAddsAContractOfEachTypeAndRemovesOne()
        {
            Edit(0, "Suppliers");
            var suppliers = Q<VisualElement>("tab-teams-suppliers");
            // Six supplier blocks in this order; the add buttons follow it, so index 1 is Tyres
            // and index 3 Hydraulics.
            Assert.Equal(new[] { "Engine", "Tyres", "Brakes", "Hydraulics", "Gearbox", "Suspension" }, suppliers.Query<Label>("tab-teams-staff-block-heading").ToList().Select(label => label.text));
            // The Tyres add button's parent is hidden while team 1 already has a tyre contract.
            Assert.True(suppliers.Query<Button>("AddButton").ToList()[1].parent.ClassListContains("hide__display"));

            suppliers.Query<Button>("AddButton").ToList()[3].Click();
            Pick("tab-teams-suppliers", "popup-window__suppliers", "moo");
            Set("tab-teams-suppliers", 0, "$50,000");
            Set("tab-teams-suppliers", 2, "2025");
            Details("tab-teams-suppliers").Q<Button>("save-button").Click();

            var contract = App.memory.HydraulicsContracts.Single();
            // The new hydraulics contract is a Client one running from 2024 to 2025.
            Assert.Equal((1, 1, 50_000, 2024, 2025, ContractType.Client), (contract.ComponentId, contract.TeamId, contract.Salary, contract.YearStart, contract.YearEnd, contract.Type));
            // Indicator 3 is green for the two years the new contract covers.
            Assert.Equal("GG-", Indicators("tab-teams-suppliers", 3));

            // Remove button 1 is team 1's tyre contract, the line after the engine one.
            In<Button>("tab-teams-suppliers", "cancel-button", 1).Click();

            Assert.Empty(App.memory.TyreContracts);
            Assert.Equal("---", Indicators("tab-teams-suppliers", 2));
            // With the tyre contract gone, the Tyres add button shows again.
            Assert.False(Q<VisualElement>("tab-teams-suppliers").Query<Button>("AddButton").ToList()[1].parent.ClassListContains("hide__display"));
        }

        [Fact]
        public void SponsorsTabAddsContractsForTheChosenPlacesAndRemovesOne()
        {
            Edit(0, "Sponsors");
            // One block per sponsor place, headed by the place name.
            Assert.Equal(new[] { "A", "B" }, root.Query<Label>("tab-teams-sponsor-block-heading").ToList().Select(label => label.text));

            In<Button>("tab-teams-sponsors", "AddButton", 1).Click();
            Pick("tab-teams-sponsors", "popup-window__suppliers", "sant");
            var details = Details("tab-teams-sponsors");
            // The details show an offer of 17500000 for the sponsor found.
            Assert.Equal("17500000", details.Q<Label>("line-value").text);
            details.Query<Toggle>("slot").ToList()[0].value = true;
            details.Query<Toggle>("slot").ToList()[1].value = true;
            // Ticking both slots fills the bar to 50, the place coefficients 0.3 and 0.2 added
            // together.
            Assert.Equal(50, details.Q<VisualElement>("sponsors-progressbar-filling").style.width.value.value);
            Set("tab-teams-sponsors", 0, "2024 - 2025");
            details.Q<Button>("save-button").Click();

            // One contract per ticked place: 17,500,000 × 0.3 = 5,250,000 at place 1, and × 0.2 =
            // 3,500,000 at place 2.
            Assert.Equal(new[] { (1, 5_250_000), (2, 3_500_000) }, App.memory.SponsorContracts.Where(item => item.SponsorId == 2).Select(item => (item.PlaceId, item.Sponsorship)));
            Assert.All(App.memory.SponsorContracts.Where(item => item.SponsorId == 2), item => Assert.Equal((2024, 2025, true), (item.YearStart, item.YearEnd, item.Active)));
            // Place A now has two sponsors in both years, so it reads "RR"; place B has one and
            // reads "GG".
            Assert.Equal(("RR", "GG"), (Indicators("tab-teams-sponsors", 1), Indicators("tab-teams-sponsors", 2)));

            // Remove button 0 is sponsor 1's contract, which leaves only sponsor 2 at place A.
            In<Button>("tab-teams-sponsors", "cancel-button", 0).Click();

            Assert.Equal(new[] { 2, 3 }, App.memory.SponsorContracts.Select(item => item.Id));
            Assert.Equal("GG", Indicators("tab-teams-sponsors", 1));
        }

        [Fact]
        public void DriverIndicatorsAreGreenForOneContractPerRoleAndRedOtherwise()
        {
            Edit(0, "Drivers");
            // Starting colours come from the fixture: a first driver to 2025, a second driver to
            // 2024 and no reserve.
            Assert.Equal(("GG-", "G--", "---"), (Indicators("tab-teams-drivers", 1), Indicators("tab-teams-drivers", 2), Indicators("tab-teams-drivers", 3)));

            // Each new contract keeps the default years, so only 2024 changes.
            foreach (var (driver, role) in new[] { ("bear", "Equal driver"), ("norris", "Reserve driver") })
            {
                In<Button>("tab-teams-drivers", "AddButton").Click();
                Pick("tab-teams-drivers", "popup-window__drivers", driver);
                Set("tab-teams-drivers", 0, role);
                Details("tab-teams-drivers").Q<Button>("save-button").Click();
            }

            // An equal driver and a reserve added for 2024 turn 2024 red under all three
            // indicators, while 2025 keeps the first driver's lone green.
            Assert.Equal(("RG-", "R--", "R--"), (Indicators("tab-teams-drivers", 1), Indicators("tab-teams-drivers", 2), Indicators("tab-teams-drivers", 3)));
        }

        [Fact]
        public void ContractDetailsBuildPayingDriverEngineAndTyreContracts()
        {
            Edit(0, "Drivers");
            In<Button>("tab-teams-drivers", "AddButton").Click();
            Pick("tab-teams-drivers", "popup-window__drivers", "bear");
            // The checkbox makes this a paying-driver contract, and the reserve role is no longer
            // offered.
            Details("tab-teams-drivers").Q<Toggle>("checkbox").value = true;
            Assert.DoesNotContain("Reserve driver", Details("tab-teams-drivers").Q<DropdownField>("dropdown").choices);
            Details("tab-teams-drivers").Q<Button>("save-button").Click();
            var driver = App.memory.DriverContracts.Last();
            // A paying driver has type PD, no salary, signing bonus or bonuses, and a positive
            // Sponsorship instead.
            Assert.Equal((ContractType.PD, 0, 0, 0), (driver.Type, driver.Salary, driver.SigningBonus, driver.Bonuses.Count));
            Assert.True(driver.Sponsorship > 0);

            root.Query<Button>("tab-header").ToList().Single(header => header.text == "Suppliers").Click();
            Q<VisualElement>("tab-teams-suppliers").Query<Button>("AddButton").ToList()[0].Click();
            Pick("tab-teams-suppliers", "popup-window__suppliers", "merc");
            // Only these four fields are visible for an engine contract; labels whose grandparent
            // is hidden are filtered out.
            Assert.Equal(new[] { "Contract type", "Salary", "First year", "Last year" }, Details("tab-teams-suppliers").Query<Label>("line-label-input-value").ToList()
                .Where(label => !label.parent.parent.ClassListContains("hide__display")).Select(label => label.text));
            // Dropdown 0 is the contract type and 3 the last year; "Indefinite" is stored as
            // int.MaxValue.
            Set("tab-teams-suppliers", 0, "Works team");
            Set("tab-teams-suppliers", 3, "Indefinite");
            Details("tab-teams-suppliers").Q<Button>("save-button").Click();
            var engine = App.memory.EngineContracts.Last();
            Assert.Equal((2, ContractType.Work, 2024, int.MaxValue), (engine.ComponentId, engine.Type, engine.YearStart, engine.YearEnd));
            Assert.Equal("Indefinite", In<Label>("tab-teams-suppliers", "line-teams-suppliers-value-3", 1).text);
            // Team 1 now has two engine contracts covering 2024 and 2025, so the first indicator's
            // first two years are red.
            Assert.Equal("RR", Indicators("tab-teams-suppliers", 1).Substring(0, 2));

            // The two engine lines come first, so remove button 2 is the tyre contract, after
            // which the tyre add button is used.
            In<Button>("tab-teams-suppliers", "cancel-button", 2).Click();
            Q<VisualElement>("tab-teams-suppliers").Query<Button>("AddButton").ToList()[1].Click();
            Pick("tab-teams-suppliers", "popup-window__suppliers", "pir");
            // For a tyre contract, dropdown 1 sets the Cost, and the years default to 2024 only.
            Set("tab-teams-suppliers", 1, "$25,000");
            Details("tab-teams-suppliers").Q<Button>("save-button").Click();
            var tyre = App.memory.TyreContracts.Single();
            Assert.Equal((1, 25_000, 2024, 2024), (tyre.TyreId, tyre.Cost, tyre.YearStart, tyre.YearEnd));
        }

        [Fact]
        public void PlayableChampionshipTabsShowOnlyForItsTeams()
        {
            // Team 3's championship is not playable, so only three tabs appear.
            Edit(2);
            Assert.Equal(new[] { "General", "Media", "Drivers" }, Tabs);

            // Cancel closes that editor before team 1's editor opens.
            In<Button>("tab-bottom-buttons", "CancelButton").Click();
            Edit(0);
            Assert.Equal(new[] { "General", "Media", "Buildings", "Manager", "Drivers", "Staff", "Suppliers", "Aero components", "Chassis", "Sponsors" }, Tabs);
        }

        [Fact]
        public void SaveRefusesAnEmptyOrATakenName()
        {
            Edit(1);

            // A name already used by team 1 is refused.
            Q<TextField>("text-input").value = "Ferrari";
            Save();
            Assert.Equal(new[] { "The name of the team must be unique" }, Errors);

            // A blank name is refused with its own message, which replaces the previous one.
            Q<TextField>("text-input").value = " ";
            Save();
            Assert.Equal(new[] { "The name cannot be empty" }, Errors);
            // Neither refused save changed the stored name.
            Assert.Equal("McLaren", new DisplayTeam(2).Name);
        }

        [Fact]
        public void BuildingLevelsStayWithinTheirLimitsAndStaffWithinTheLevels()
        {
            Edit(0, "Buildings");
            // Text-input 0 is the first building's Top count.
            var topStaff = In<IntegerField>("tab-teams-facilities", "text-input", 0);

            // At level 2 the Top count clamps 99 down to 2.
            Type(topStaff, 99);
            Assert.Equal(2, topStaff.value);
            // Five level raises from level 2 stop at 5, the last MaxStaffCount entry.
            foreach (var _ in Enumerable.Range(0, 5)) In<Button>("tab-teams-facilities", "add-button", 0).Click();
            // At level 5 the clamp becomes 5.
            Type(topStaff, 99);
            Assert.Equal(5, topStaff.value);
            // The second building stays at its MinLevel of 1 after two removals.
            foreach (var _ in Enumerable.Range(0, 2)) In<Button>("tab-teams-facilities", "remove-button", 1).Click();

            Assert.Equal(new[] { 5, 1 }, App.memory.TeamBuildings.Select(building => building.Level));
            // Every staff line of the third building is hidden.
            Assert.All(Q<VisualElement>("line-teams-facilities_staffs", 2).Children(),
                line => Assert.True(line.ClassListContains("hide__display")));
        }

        [Fact]
        public void ChassisEffectivenessIsBestAtEachParameterBlueprint()
        {
            Edit(0, "Chassis");
            // All blueprint sliders, gathered by name prefix; slider 0 fits the Angle and slider 1
            // the Length.
            var sliders = root.Query<SliderInt>().ToList().Where(slider => slider.name.StartsWith("custom-slider")).ToList();

            sliders[0].value = 90;
            sliders[1].value = 10;
            sliders[2].value = 50;

            var effectiveness = root.Query<Label>("chassis-parameter-value-text").ToList().Select(label => label.text).ToArray();
            // The effectiveness labels and the parameter values hold the same numbers, once as
            // percentages and once as fractions.
            Assert.Equal(new[] { "63%", "60%", "100%", "38%" }, effectiveness);
            var chassis = App.memory.ChassisProjects[0];
            Assert.Equal(new[] { 0.63, 0.6, 1, 0.38 }, chassis.Parameters.Select(parameter => parameter.Value));
            // The green zone and ImprovedGreenZone both read 33 after the slider moves.
            Assert.Equal((33.0, 33), (chassis.GreenZone.Value, chassis.ImprovedGreenZone));
            // A slope angle of "2.7 °" is 90% of the Angle range 0 to 3.
            Assert.Equal("2.7 °", Q<Label>("chassis-setup-blueprint-slope-angle-text").text);
        }
    }
}
