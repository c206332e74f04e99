/*
 * Exercises the editor's Staffs screen through its UI. The constructor builds a small in-memory
 * database and opens the screen. Each test then clicks buttons, types in fields and moves sliders
 * and dropdowns found by element name, and checks both the rendered list columns and the records
 * left in App.memory and App.runtime.Resources. Elements are mostly looked up inside a named
 * container, and a trailing number picks among several matches in order. FindTeams and AddContract
 * chain the two contract popups (team search, then contract details) so the contract tests can
 * share that sequence. Several tests show that edits reach App.memory before Save, which is what
 * Cancel has to undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Models.Person;
using Models.Person.Staff;
using Models.Team;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using Staff = Models.Person.Staff.Staff;

namespace Editor.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so the constructor runs again and every test
    /// starts from the same three staff members and two contracts, untouched by edits made in other
    /// tests.
    /// </summary>
    public class StaffsTests : ScreenTests
    {
        /// <summary>Starts the editor on a database of three staff members and three teams (one outside the playable
        /// championship), and opens Staffs.</summary>
        public StaffsTests()
        {
            // Week 1 of 2024 is the reference point for ages and default years; the expected ages
            // 65, 48 and 47 only hold if a 10 May birthday has not yet come round at this date.
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 }, ReferenceYear = 2024 };
            memory.Nations.AddRange(new[] { new Nation { Id = 1, Name = "Great Britain", Code = "gb" }, new Nation { Id = 2, Name = "Italy", Code = "it" }, new Nation { Id = 3, Name = "Japan", Code = "jp" } });
            // Only skills whose SkillType is Staff are expected on the Skills tab and as list
            // columns 5 and 6, so the Driver skill with id 1 must be left out by the screen.
            memory.Skills.AddRange(new[] { new Skill { Id = 1, LangCode = "Speed", SkillType = "Driver" }, new Skill { Id = 2, LangCode = "Level", SkillType = "Staff" }, new Skill { Id = 3, LangCode = "Leadership", SkillType = "Staff" } });
            // The LangCode values appear in list column 4 as readable titles, for instance
            // AeroEngineer as "Aero engineer".
            memory.StaffRoles.AddRange(new[] { new StaffRole { Id = 1, LangCode = "AeroEngineer" }, new StaffRole { Id = 2, LangCode = "ProdEngineer" }, new StaffRole { Id = 3, LangCode = "Marketing" } });
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula", Playable = true });
            // Championship 2 is not Playable; team 3 is entered in it, and the contract team
            // search is expected to leave that team out.
            memory.Championships.Add(new Championship { Id = 2, Name = "Junior" });
            foreach (var (id, name, championship) in new[] { (1, "Ferrari", 1), (2, "McLaren", 1), (3, "Prema", 2) })
            {
                // The name history runs from 1950 to 2100 so it covers the 2024 date, and the car
                // model history is keyed by that same year.
                memory.AllTeams.Add(new Team
                {
                    Id = id, TeamHistories = new List<TeamHistory> { new TeamHistory { Name = name, YearStart = 1950, YearEnd = 2100 } },
                    CarModelHistories = new Dictionary<int, CarModelHistory> { [2024] = new CarModelHistory { CarOvalBgColor = "#FF0000" } }
                });
                // TeamChampionship ids reuse the team id, one entry per team for 2024, which
                // places teams 1 and 2 in the playable championship.
                memory.TeamChampionships.Add(new TeamChampionship { Id = id, TeamId = id, ChampId = championship, Year = 2024 });
            }
            foreach (var (id, name, nation, role, year) in new[] { (1, "Adrian Newey", 1, 1, 1958), (2, "Enrico Cardile", 2, 2, 1975), (3, "Ayao Komatsu", 3, 3, 1976) })
            {
                memory.Staffs.Add(new Staff { Id = id, Name = name, NationId = nation, RoleId = role, Birthday = new DateTime(year, 5, 10), SetFaceID = Face() });
                // Skill ids 2*id-1 and 2*id keep each member's Level and Leadership rows next to
                // each other: staff 2 gets rows 3 and 4, at list positions 2 and 3, which the
                // Skills and Cancel tests read as StaffSkills[2] and [3]. Level is 4+id (5, 6, 7)
                // and Leadership is 9-id (8, 7, 6).
                memory.StaffSkills.Add(new StaffSkill { Id = 2 * id - 1, StaffId = id, SkillId = 2, Value = new ParameterValue(4 + id, 10, 1) });
                memory.StaffSkills.Add(new StaffSkill { Id = 2 * id, StaffId = id, SkillId = 3, Value = new ParameterValue(9 - id, 10, 1) });
            }
            // Staff 1 has no contract, staff 2 works for team 1 over 2024–2025 and staff 3 for
            // team 2 over 2023–2026; the tests that add and remove contracts rely on these ids 1
            // and 2.
            memory.StaffContracts.Add(new StaffContract { Id = 1, StaffId = 2, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.StaffContracts.Add(new StaffContract { Id = 2, StaffId = 3, TeamId = 2, YearStart = 2023, YearEnd = 2026, Active = true });
            memory.Conditions["Contract"] = new ConditionGroup { ["Staff"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } } } };
            Open(memory, "Staffs");
        }

        /// <summary>
        /// Reads one list column for every line, in list order: 1 name, 2 team, 3 age, 4 role, 5
        /// Level, 6 Leadership, as the first test lays out.
        /// </summary>
        private string[] Column(int column) => Column($"line-staff-list-value-{column}");

        /// <summary>
        /// Opens the team search popup from the Contracts tab, runs the search and returns the team
        /// names it lists; the popup is left open, so callers then pick a line and save, or cancel.
        /// </summary>
        private string[] FindTeams(string search)
        {
            In<Button>("tab-staff-contract", "AddButton").Click();
            In<TextField>("popup-window__drivers", "text-input").value = search;
            In<Button>("popup-window__drivers", "SearchButton").Click();
            return Texts("scroll-container", "line-label-input-value");
        }

        /// <summary>
        /// Runs the whole add sequence: search, pick the first listed team, save to reach the
        /// contract-details popup, set the years, save. The last year (dropdown 2) is set before
        /// the first year (dropdown 1); a later first year is shown to lift the last year to match,
        /// so the first-year value still holds.
        /// </summary>
        private void AddContract(string search, string startYear = "2024", string endYear = "2024")
        {
            FindTeams(search);
            // Ticking the first radio chooses the first team found; each search passed here
            // matches a single playable team.
            In<RadioButton>("popup-window__drivers", "radio").value = true;
            In<Button>("popup-window__drivers", "SaveButton").Click();
            SetValue("contract-details-content-container", "dropdown", 2, endYear);
            SetValue("contract-details-content-container", "dropdown", 1, startYear);
            In<Button>("popup-window__contract-details", "SaveButton").Click();
        }

        [Fact]
        public void ListShowsEveryStaffMemberAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Adrian Newey", "Enrico Cardile", "Ayao Komatsu" }, Column(1));
            // Staff 1 has no contract, so the team cell is empty; the others show the teams of
            // their active contracts.
            Assert.Equal(new[] { "", "Ferrari", "McLaren" }, Column(2));
            // Ages at 2024 week 1 with 10 May birthdays: 2024 − 1958 = 66, less one because the
            // birthday is still ahead, gives 65; 1975 and 1976 give 48 and 47 the same way.
            Assert.Equal(new[] { "65", "48", "47" }, Column(3));
            Assert.Equal(new[] { "Aero engineer", "Production engineer", "Marketing" }, Column(4));
            // Level values from the constructor, 4 + id; the next column holds Leadership, 9 − id.
            Assert.Equal(new[] { "5", "6", "7" }, Column(5));
            Assert.Equal(new[] { "8", "7", "6" }, Column(6));
            Assert.Equal(new[] { 12, 12, 32 }, root.Query<Image>("line-staff-list-flag-icon").ToList().Select(flag => flag.image.width));

            // The search matches part of the name regardless of case: this capitalised fragment
            // finds only staff 2.
            Q<TextField>("SearchField").value = "CARD";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Enrico Cardile" }, Column(1));
        }

        [Fact]
        public void AddOpensANewStaffMemberWithARandomNationFaceAndOneSkillEach()
        {
            Q<Button>("AddButton").Click();

            Staff added = App.memory.Staffs.Last();
            // The new member takes the next id 4, the name "New", 1 January of the current year as
            // birthday and role id 1.
            Assert.Equal((4, "New", new DateTime(2024, 1, 1), 1), (added.Id, added.Name, added.Birthday, added.RoleId));
            Assert.Contains(added.NationId, new[] { 1, 2, 3 });
            // Face parts are random, so only their being above zero is checked, along with a
            // nation among the three existing ones.
            Assert.All(new[] { "Race", "Cheeks", "Eyes", "Nose", "Hairstyle" }, part => Assert.True(added.SetFaceID[part] > 0));
            // One skill row per Staff-typed skill, ids 2 and 3, each starting at 1; the Driver
            // skill gets no row.
            Assert.Equal(new[] { (2, 1), (3, 1) }, App.memory.StaffSkills.Where(skill => skill.StaffId == 4).Select(skill => (skill.SkillId, (int)skill.Value)));
            Assert.Equal("New", In<TextField>("tab-staff-general-lines", "text-input").value);
        }

        [Fact]
        public void GeneralTabWritesNameNationRoleBirthDateFaceAndPhoto()
        {
            Edit(0);

            // The fifth left arrow steps a face part; the assertion below expects Hairstyle to end
            // at 1.
            In<Button>("appearance-selection-elements", "arrow-left-button", 4).Click();
            Upload();
            In<TextField>("tab-staff-general-lines", "text-input").value = "Adrian N.";
            // The chosen nation and role map to nation id 2 and role id 3 in the asserted tuple.
            SetValue("tab-staff-general-lines", "dropdown", 0, "Italy");
            SetValue("tab-staff-general-lines", "dropdown", 1, "Marketing");
            // 1960 is a leap year, so 29 February is a valid date and is expected to be stored as
            // chosen.
            SetValue("birth-date-year", "dropdown", 0, "1960");
            SetValue("birth-date-month", "dropdown", 0, "2");
            SetValue("birth-date-day", "dropdown", 0, "29");
            Save();

            Staff staff = App.memory.Staffs[0];
            Assert.Equal(("Adrian N.", 2, 3, new DateTime(1960, 2, 29), 1), (staff.Name, staff.NationId, staff.RoleId, staff.Birthday, staff.SetFaceID["Hairstyle"]));
            // The uploaded photo is kept among StaffsAvatars under the staff id, at 300 by 300.
            Texture2D photo = App.runtime.Resources.StaffsAvatars.Single(avatar => avatar.ExternalId == 1).Texture;
            Assert.Equal((300, 300), (photo.width, photo.height));
            Assert.Equal(new[] { "Adrian N.", "Enrico Cardile", "Ayao Komatsu" }, Column(1));

            Edit(0);
            // Cancelling the photo and then saving removes the stored avatar altogether.
            Q<Button>("driver-photo-cancel-button").Click();
            Save();
            Assert.Empty(App.runtime.Resources.StaffsAvatars);
        }

        [Fact]
        public void SkillsTabWritesEachSkill()
        {
            Edit(1, "Skills");
            Assert.Equal(new[] { "Level", "Leadership" }, Texts("lines-container__skills", "line-label-input-value"));

            // Slider 0 is Level and slider 1 Leadership, matching the order of the skill labels
            // above.
            In<SliderInt>("lines-container__skills", "skill-slider", 0).value = 9;
            In<SliderInt>("lines-container__skills", "skill-slider", 1).value = 2;
            Save();

            // StaffSkills[2] and [3] are rows 3 and 4, staff 2's Level and Leadership.
            Assert.Equal((9, 2), ((int)App.memory.StaffSkills[2].Value, (int)App.memory.StaffSkills[3].Value));
            // Column 5 now shows staff 2's new Level of 9 between the untouched 5 and 7.
            Assert.Equal(new[] { "5", "9", "7" }, Column(5));
        }

        [Fact]
        public void ContractsTabAddsAContractThroughTheTwoPopupsAndRemovesOne()
        {
            Edit(1, "Contracts");
            // The contract line shows the team, an empty second value and the span "2024 - 2025".
            Assert.Equal(new[] { "Ferrari", "", "2024 - 2025" }, Enumerable.Range(1, 3).Select(i => In<Label>("tab-staff-contract__lines", $"line-teams-drivers-value-{i}").text));

            FindTeams("mcl");
            In<RadioButton>("popup-window__drivers", "radio").value = true;
            In<Button>("popup-window__drivers", "SaveButton").Click();
            Assert.Equal("Contract with McLaren", Q<Label>("contract-details-heading").text);
            // Dropdown 0 is the salary, 2 the last year and 3 the signing bonus; the first year is
            // left at its default of 2024.
            SetValue("contract-details-content-container", "dropdown", 0, "$500,000");
            SetValue("contract-details-content-container", "dropdown", 2, "2026");
            SetValue("contract-details-content-container", "dropdown", 3, "$100,000");
            In<Button>("popup-window__contract-details", "SaveButton").Click();

            StaffContract added = App.memory.StaffContracts.Last();
            // Id 3 follows the two existing contracts; Active and IsLeader come out true although
            // the popup never set them.
            Assert.Equal((3, 2, 2, 500000, 100000, 2024, 2026, true, true), (added.Id, added.TeamId, added.StaffId, added.Salary, added.SigningBonus, added.YearStart, added.YearEnd, added.Active, added.IsLeader));
            Assert.Equal(new[] { "Ferrari", "McLaren" }, Texts("tab-staff-contract__lines", "line-teams-drivers-value-1"));

            // Removing the first line deletes contract 1 from App.memory at once, leaving contract
            // 2 of staff 3.
            In<Button>("tab-staff-contract__lines", "cancel-button", 0).Click();
            Assert.Equal(new[] { 2, 3 }, App.memory.StaffContracts.Select(contract => contract.Id));
            Assert.Equal(new[] { "McLaren" }, Texts("tab-staff-contract__lines", "line-teams-drivers-value-1"));
        }

        [Fact]
        public void ContractRulesPlayableTeamsYearsAndIndicatorsOfTheRole()
        {
            Edit(0, "Contracts");
            // "r" occurs in all three team names, yet only the two teams of the playable
            // championship are offered.
            Assert.Equal(new[] { "Ferrari", "McLaren" }, FindTeams("r"));
            In<Button>("popup-window__drivers", "CancelButton").Click();

            FindTeams("fer");
            In<RadioButton>("popup-window__drivers", "radio").value = true;
            In<Button>("popup-window__drivers", "SaveButton").Click();
            // Moving the first year to 2025 is expected to carry the last year along to 2025.
            SetValue("contract-details-content-container", "dropdown", 1, "2025");
            Assert.Equal("2025", In<DropdownField>("contract-details-content-container", "dropdown", 2).value);
            // Cancelling the details returns to the search popup, which must still be shown (no
            // hide__display class), and nothing is written.
            In<Button>("popup-window__contract-details", "CancelButton").Click();
            Assert.False(Q<VisualElement>("popup-window__drivers").ClassListContains("hide__display"));
            In<Button>("popup-window__drivers", "CancelButton").Click();
            Assert.DoesNotContain(App.memory.StaffContracts, contract => contract.StaffId == 1);

            // Staff 1 now gets team 1 over 2024–2025 and team 2 for 2025 alone.
            AddContract("fer", "2024", "2025");
            AddContract("mcl", "2025", "2025");

            // The three indicator-1 elements are read by index 0 to 2, and the expected colours
            // fit 2024, 2025 and 2026: one contract in 2024 is green, the two overlapping
            // contracts in 2025 are red, and no contract in 2026 leaves it blank.
            var indicators = Enumerable.Range(0, 3).Select(year => In<VisualElement>("tab-staff-contract__indicators-content", "indicator-1", year)).ToList();
            Assert.Equal(new[] { "green", "red", "" }, indicators.Select(item => item.ClassListContains("filled-red") ? "red" : item.ClassListContains("filled-green") ? "green" : ""));
            Assert.DoesNotContain(Q<VisualElement>("tab-staff-contract__indicators-content").Query<VisualElement>("indicator-2").ToList(), item => item.ClassListContains("filled-green"));
        }

        [Fact]
        public void RemoveAsksThenDeletesTheStaffMemberWithContractsSkillsAndPhoto()
        {
            // A photo that is uploaded and saved gives the removal an avatar to delete.
            Edit(1);
            Upload();
            Save();
            Q<Button>("cancel-button", 1).Click();
            Assert.Equal("Remove Enrico Cardile with the contracts and skills?", Q<VisualElement>("container").Q<Label>().text);
            Q<Button>("CancelButton").Click();
            Assert.Equal(3, App.memory.Staffs.Count);

            Q<Button>("cancel-button", 1).Click();
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Adrian Newey", "Ayao Komatsu" }, Column(1));
            // Contract 1 of staff 2 is deleted with the member, while contract 2 of staff 3 stays.
            Assert.Equal(new[] { 2 }, App.memory.StaffContracts.Select(contract => contract.Id));
            Assert.DoesNotContain(App.memory.StaffSkills, skill => skill.StaffId == 2);
            Assert.Empty(App.runtime.Resources.StaffsAvatars);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeTheEdit()
        {
            Edit(1, "Skills");
            // The slider moves staff 2's Level from 6 to 1.
            In<SliderInt>("lines-container__skills", "skill-slider", 0).value = 1;
            root.Query<Button>("tab-header").ToList().Single(header => header.text == "Contracts").Click();
            // The removal reaches App.memory immediately, before any Save.
            In<Button>("tab-staff-contract__lines", "cancel-button", 0).Click();
            Assert.Single(App.memory.StaffContracts);

            In<Button>("tab-bottom-buttons", "CancelButton").Click();

            // Cancel brings back the removed contract, the Level of 6 and the team column as it
            // was.
            Assert.Equal(2, App.memory.StaffContracts.Count);
            Assert.Equal(6, (int)App.memory.StaffSkills[2].Value);
            Assert.Equal(new[] { "", "Ferrari", "McLaren" }, Column(2));
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrAnAgeUnderSixteen()
        {
            // A new member is born on 1 January 2024, so it is aged 0 at this point.
            Q<Button>("AddButton").Click();
            In<TextField>("tab-staff-general-lines", "text-input").value = " ";
            Save();
            // A name of only a space counts as empty, and both errors are shown together.
            Assert.Equal(new[] { "The name cannot be empty", "The staff must be over 15 years old." }, Errors);

            In<TextField>("tab-staff-general-lines", "text-input").value = "Toto";
            // Year 2008 and month 12 keep day 1: born 1 December 2008, the member is 15 at 2024
            // week 1 and is still refused.
            SetValue("birth-date-year", "dropdown", 0, "2008");
            SetValue("birth-date-month", "dropdown", 0, "12");
            Save();
            Assert.Equal(new[] { "The staff must be over 15 years old." }, Errors);

            // Born 1 December 2007 gives an age of 16, so the save goes through and the list shows
            // the new name.
            SetValue("birth-date-year", "dropdown", 0, "2007");
            Save();
            Assert.Equal(new[] { "Adrian Newey", "Enrico Cardile", "Ayao Komatsu", "Toto" }, Column(1));
            Assert.Equal(new DateTime(2007, 12, 1), App.memory.Staffs.Last().Birthday);
        }
    }
}
