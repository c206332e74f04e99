/*
 * Drives the Drivers screen of the editor through its UI elements and checks both the rendered
 * lists and the rows written to App.memory. The constructor builds a small database and opens the
 * screen: three drivers with two skills each, three teams (Prema in a second, unplayable
 * championship), and contracts and statistics for Norris. xUnit makes a new instance for each
 * test, so every test starts from this same state. Tests pick a row, switch tabs, fill popups and
 * click buttons, then compare the lists and database rows. AddContract walks through the team
 * search popup and leaves the contract details popup open for the caller to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Models.Person;
using Models.Person.Driver;
using Models.Team;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class DriversTests : ScreenTests
    {
        /// <summary>Starts the editor on a database of three drivers and three teams (one outside the playable
        /// championship), and opens Drivers.</summary>
        public DriversTests()
        {
            // The current date is week 1 of 2024, so any birthday later in the year has not yet
            // been reached.
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 }, ReferenceYear = 2024 };
            memory.Nations.AddRange(new[] { new Nation { Id = 1, Name = "Great Britain" }, new Nation { Id = 2, Name = "Italy" } });
            memory.Skills.AddRange(new[] { new Skill { Id = 1, LangCode = "Speed", SkillType = "Driver" }, new Skill { Id = 2, LangCode = "Consistency", SkillType = "Driver" } });
            memory.Championships.Add(new Championship { Id = 1, Name = "Formula", Playable = true });
            memory.Championships.Add(new Championship { Id = 2, Name = "Junior" });
            // Each team has a history from 1950 to 2100, so its name applies in any year used
            // here, plus a 2024 car model entry. Prema is the only team in championship 2.
            foreach (var (id, name, championship) in new[] { (1, "Ferrari", 1), (2, "McLaren", 1), (3, "Prema", 2) })
            {
                memory.AllTeams.Add(new Team
                {
                    Id = id, TeamHistories = new List<TeamHistory> { new TeamHistory { Name = name, YearStart = 1950, YearEnd = 2100 } },
                    CarModelHistories = new Dictionary<int, CarModelHistory> { [2024] = new CarModelHistory { CarOvalBgColor = "#FF0000" } }
                });
                memory.TeamChampionships.Add(new TeamChampionship { Id = id, TeamId = id, ChampId = championship, Year = 2024 });
            }
            // Drivers are listed in insertion order (Leclerc, Norris, Albon), and the index passed
            // to Edit follows it, so Edit(1) works on Norris.
            foreach (var (id, name, nation, year) in new[] { (1, "Charles Leclerc", 2, 1997), (2, "Lando Norris", 1, 1999), (3, "Alex Albon", 1, 1996) })
            {
                memory.Drivers.Add(new Driver { Id = id, Name = name, NationId = nation, Birthday = new DateTime(year, 5, 10), SetFaceID = Face() });
                // Skill Ids are 2*id-1 and 2*id, so DriverSkills holds each driver's Speed, then
                // Consistency, and row 1 is Leclerc's Consistency. Speed is 4+id (5, 6, 7) and
                // Consistency is 9-id (8, 7, 6).
                memory.DriverSkills.Add(new DriverSkill { Id = 2 * id - 1, DriverId = id, SkillId = 1, Value = new ParameterValue(4 + id, 10, 1) });
                memory.DriverSkills.Add(new DriverSkill { Id = 2 * id, DriverId = id, SkillId = 2, Value = new ParameterValue(9 - id, 10, 1) });
            }
            // Only Leclerc and Norris get contracts; Albon stays without a team, which the list
            // shows as an empty team cell.
            memory.DriverContracts.Add(new DriverContract { Id = 1, DriverId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.DriverContracts.Add(new DriverContract { Id = 2, DriverId = 2, TeamId = 2, YearStart = 2024, YearEnd = 2026, Active = true, DriverRole = DriverRole.SecondDriver });
            // Every stat, championship and external-stat row belongs to Norris, so deleting him
            // must empty these lists.
            memory.DriverStats.Add(new DriverStat { Id = 1, DriverId = 2, TeamId = 2, Year = 2023, ChampionshipId = 1, Races = 22, Wins = 1 });
            memory.DriverChampionships.Add(new DriverChampionship { Id = 1, DriverId = 2, ChampId = 1, Year = 2024 });
            memory.ExternalDriverStats.Add(new ExternalDriverStat { Id = 1, DriverId = 2, Year = "2019", Team = "McLaren" });
            // Driver contracts get a Duration term of 3 and a Step value of 10. The sponsor search
            // caps sponsorship at 5,000,000.
            memory.Conditions["Contract"] = new ConditionGroup
            {
                ["Driver"] = new ConditionValues { Terms = { ["Duration"] = new ConditionValue { Value = 3 } }, Values = { ["Step"] = new ConditionValue { Value = 10 } } }
            };
            memory.Conditions["Sponsor"] = new ConditionGroup { ["Search"] = new ConditionValues { Values = { ["MaxSponsorship"] = new ConditionValue { Value = 5000000 } } } };
            Open(memory, "Drivers");
        }

        /// <summary>
        /// Reads the texts of list column N from the labels whose names end with that number.
        /// </summary>
        private string[] Column(int column) => Column($"line-drivers-list-value-{column}");

        /// <summary>
        /// Opens the team search popup from the contract tab, searches, selects the radio button of
        /// the result and saves. The contract details popup then stays open for the caller to fill
        /// and save.
        /// </summary>
        private void AddContract(string search)
        {
            In<Button>("tab-driver-contract", "AddButton").Click();
            In<TextField>("popup-window__drivers", "text-input").value = search;
            In<Button>("popup-window__drivers", "SearchButton").Click();
            In<RadioButton>("popup-window__drivers", "radio").value = true;
            In<Button>("popup-window__drivers", "SaveButton").Click();
        }

        [Fact]
        public void ListShowsEveryDriverAndSearchFiltersByName()
        {
            // Columns 1 to 4 hold the name, current team, age and first skill; Albon has no
            // contract, so his team cell is empty.
            Assert.Equal(new[] { "Charles Leclerc", "Lando Norris", "Alex Albon" }, Column(1));
            Assert.Equal(new[] { "Ferrari", "McLaren", "" }, Column(2));
            // Birthdays fall on 10 May and the date is week 1 of 2024, so each age is one less
            // than the year difference: 2024 - 1997 - 1 = 26 for Leclerc.
            Assert.Equal(new[] { "26", "24", "27" }, Column(3));
            Assert.Equal(new[] { "Italy", "Great Britain", "Great Britain" }, root.Query<Label>("line-drivers-list-value__nat").ToList().Select(label => label.text));
            Assert.Equal(new[] { "5", "6", "7" }, Column(4));
            // Skill headings start at column 4, in the order of the Skills table.
            Assert.Equal(new[] { "Speed", "Consistency" }, new[] { 4, 5 }.Select(i => Q<Label>($"line-drivers-list-content-heading-text-{i}").text));

            // The search ignores case: "NOR" finds Norris.
            Q<TextField>("SearchField").value = "NOR";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Lando Norris" }, Column(1));

            // Typing alone does not filter again. Refreshing the list keeps the last searched
            // filter until SearchButton is clicked.
            Q<TextField>("SearchField").value = "LE";
            Q<ListView>("main-screen-content-scroll").RefreshItems();

            Assert.Equal(new[] { "Lando Norris" }, Column(1));
        }

        [Fact]
        public void AddOpensANewDriverWithARandomNationFaceAndOneSkillEach()
        {
            Q<Button>("AddButton").Click();

            // The new driver gets Id 4 after the three existing ones, the name "New" and 1 January
            // of the current year as birthday.
            Driver added = App.memory.Drivers.Last();
            Assert.Equal((4, "New", new DateTime(2024, 1, 1)), (added.Id, added.Name, added.Birthday));
            Assert.Contains(added.NationId, new[] { 1, 2 });
            // The race part of the face is 1 or 2 here, and each of the other listed parts is
            // above 0.
            Assert.Contains(added.SetFaceID["Race"], new[] { 1, 2 });
            Assert.All(new[] { "Cheeks", "Eyes", "Nose", "Hairstyle" }, part => Assert.True(added.SetFaceID[part] > 0));
            // Each skill in the database gets one row for the new driver, with value 1.
            Assert.Equal(new[] { (1, 1), (2, 1) }, App.memory.DriverSkills.Where(skill => skill.DriverId == 4).Select(skill => (skill.SkillId, (int)skill.Value)));
            Assert.Equal("New", In<TextField>("tab-driver-general-lines", "text-input").value);
            // The face canvas draws five images once the random face is set.
            Assert.Equal(5, Q<VisualElement>("face-canvas").Query<Image>().ToList().Count(image => image.sprite != null));
        }

        [Fact]
        public void GeneralTabWritesNameNationBirthDateFaceAndPhoto()
        {
            // Row 1 is Norris, whose hairstyle switch (index 4) starts at 2, so one left click
            // sets it to 1.
            Edit(1);

            In<Button>("appearance-selection-elements", "arrow-left-button", 4).Click();
            Upload();
            In<TextField>("tab-driver-general-lines", "text-input").value = "Lando N.";
            // The date is set year first, then month, then day; 29 February 2000 is a valid leap
            // day.
            SetValue("tab-driver-general-lines", "dropdown", 0, "Italy");
            SetValue("birth-date-year", "dropdown", 0, "2000");
            SetValue("birth-date-month", "dropdown", 0, "2");
            SetValue("birth-date-day", "dropdown", 0, "29");
            Save();

            Driver driver = App.memory.Drivers[1];
            Assert.Equal(("Lando N.", 2, new DateTime(2000, 2, 29), 1), (driver.Name, driver.NationId, driver.Birthday, driver.SetFaceID["Hairstyle"]));
            // The uploaded photo is stored among the runtime avatars under the driver's Id, 2, and
            // is expected at 300 by 168 pixels.
            Texture2D photo = App.runtime.Resources.DriversAvatars.Single(avatar => avatar.ExternalId == 2).Texture;
            Assert.Equal((300, 168), (photo.width, photo.height));
            Assert.Equal(new[] { "Charles Leclerc", "Lando N.", "Alex Albon" }, Column(1));

            // Cancelling the photo and saving removes the avatar again.
            Edit(1);
            Q<Button>("driver-photo-cancel-button").Click();
            Save();
            Assert.Empty(App.runtime.Resources.DriversAvatars);
        }

        [Fact]
        public void FaceSwitchesStayWithinTheRangesOfTheFaceParts()
        {
            Edit(0);
            // There are six switches: index 0 is race and index 5 is style. Leclerc starts at 1,
            // 2, 1, 1, 2, 1.
            Assert.Equal(new[] { "1", "2", "1", "1", "2", "1" }, Texts("appearance-selection-elements", "arrows-switch-value"));

            // Two right clicks move race from 1 to 2, where it stops; the change of race also
            // brings cheeks from 2 down to 1.
            In<Button>("appearance-selection-elements", "arrow-right-button", 0).Click();
            In<Button>("appearance-selection-elements", "arrow-right-button", 0).Click();
            // Two left clicks move style from 1 to 0, where it stops, so style may be 0 while race
            // is at least 1.
            In<Button>("appearance-selection-elements", "arrow-left-button", 5).Click();
            In<Button>("appearance-selection-elements", "arrow-left-button", 5).Click();

            Assert.Equal(new[] { "2", "1", "1", "1", "2", "0" }, Texts("appearance-selection-elements", "arrows-switch-value"));
            Assert.Equal((2, 1, 0), (App.memory.Drivers[0].SetFaceID["Race"], App.memory.Drivers[0].SetFaceID["Cheeks"], App.memory.Drivers[0].SetFaceID["Style"]));
        }

        [Fact]
        public void SkillsTabWritesTheSkillsAndTheReputation()
        {
            Edit(0, "Skills");

            // Slider 1 is the second skill, Consistency, so the saved value lands in
            // DriverSkills[1], Leclerc's Consistency row.
            In<SliderInt>("lines-container__skills", "skill-slider", 1).value = 3;
            // Leclerc has no reputation set, so two right clicks raise it from 0 to 2.
            In<Button>("lines-container__reputation", "arrow-right-button").Click();
            In<Button>("lines-container__reputation", "arrow-right-button").Click();
            Save();

            Assert.Equal(3, (int)App.memory.DriverSkills[1].Value);
            Assert.Equal(2, (int)App.memory.Drivers[0].Reputation);
            // Column 5 is Consistency: 3 for Leclerc, then 7 and 6 as seeded.
            Assert.Equal(new[] { "3", "7", "6" }, Column(5));
        }

        [Fact]
        public void ContractsTabAddsAContractThroughTheTwoPopupsAndRemovesOne()
        {
            Edit(1, "Contracts");
            Assert.Equal(new[] { "McLaren", "2024 - 2026", "Second driver" }, Enumerable.Range(1, 3).Select(i => In<Label>("tab-driver-contract__lines", $"line-teams-drivers-value-{i}").text));

            // Searching "fer" finds Ferrari. Dropdown 1 is the salary and dropdown 4 the end year.
            AddContract("fer");
            Assert.Equal("Contract with Ferrari", Q<Label>("contract-details-heading").text);
            SetValue("contract-details-content-container", "dropdown", 1, "$100,000");
            SetValue("contract-details-content-container", "dropdown", 4, "2025");
            SetValue("bonus-elements", "dropdown", 0, "Win");
            In<Button>("popup-window__contract-details", "SaveButton").Click();

            DriverContract added = App.memory.DriverContracts.Last();
            // The new contract gets Id 3, ties Ferrari (team 1) to Norris (driver 2), starts in
            // the current year 2024 and is active. With the checkbox left unticked, its type is
            // Payment.
            Assert.Equal((3, 1, 2, DriverRole.FirstDriver, ContractType.Payment, 100000, 2024, 2025, true), (added.Id, added.TeamId, added.DriverId, added.DriverRole, added.Type, added.Salary, added.YearStart, added.YearEnd, added.Active));
            // Picking the Win bonus gives a bonus of 5000, although the test sets no amount.
            Assert.Equal(new[] { (BonusType.Win, 5000) }, added.Bonuses.Select(bonus => (bonus.Type, bonus.Value)));
            Assert.Equal(new[] { "McLaren", "Ferrari" }, Texts("tab-driver-contract__lines", "line-teams-drivers-value-1"));

            // Cancel button 0 belongs to the McLaren row; clicking it deletes contract 2 from the
            // database at once.
            In<Button>("tab-driver-contract__lines", "cancel-button", 0).Click();
            Assert.Equal(new[] { 1, 3 }, App.memory.DriverContracts.Select(contract => contract.Id));
            Assert.Equal(new[] { "Ferrari" }, Texts("tab-driver-contract__lines", "line-teams-drivers-value-1"));
        }

        [Fact]
        public void ContractRulesRoleByChampionshipPayingDriverAndYearIndicators()
        {
            // Albon (row 2) signs with Prema, whose championship is not playable, and the role
            // defaults to Reserve driver.
            Edit(2, "Contracts");
            AddContract("prema");
            Assert.Equal("Reserve driver", In<DropdownField>("contract-details-content-container", "dropdown", 0).value);

            // Ticking the checkbox switches the role to First driver, removes Reserve driver from
            // the choices and hides the bonuses.
            In<Toggle>("contract-details-content-container", "checkbox").value = true;
            Assert.Equal("First driver", In<DropdownField>("contract-details-content-container", "dropdown", 0).value);
            Assert.DoesNotContain("Reserve driver", In<DropdownField>("contract-details-content-container", "dropdown", 0).choices);
            Assert.True(Q<VisualElement>("bonus-elements").ClassListContains("hide__display"));
            In<Button>("popup-window__contract-details", "SaveButton").Click();

            // The saved contract is of type Paid, with no salary, signing bonus or bonuses, and a
            // sponsorship above zero.
            DriverContract paid = App.memory.DriverContracts.Last();
            Assert.Equal((ContractType.Paid, 0, 0, 0), (paid.Type, paid.Salary, paid.SigningBonus, paid.Bonuses.Count));
            Assert.True(paid.Sponsorship > 0);

            // One Ferrari contract is saved with its default years, then a second one starting in
            // 2025.
            AddContract("ferr");
            In<Button>("popup-window__contract-details", "SaveButton").Click();
            AddContract("ferr");
            // Moving the start year to 2025 moves the end year to 2025 as well.
            SetValue("contract-details-content-container", "dropdown", 3, "2025");
            Assert.Equal("2025", In<DropdownField>("contract-details-content-container", "dropdown", 4).value);
            In<Button>("popup-window__contract-details", "SaveButton").Click();

            // Indicator 1 is read for three consecutive years. After these contracts, the first
            // year is marked red, the second green and the third not at all.
            var indicators = Enumerable.Range(0, 3).Select(year => In<VisualElement>("tab-driver-contract__indicators-content", "indicator-1", year)).ToList();
            Assert.Equal(new[] { "red", "green", "" }, indicators.Select(item => item.ClassListContains("filled-red") ? "red" : item.ClassListContains("filled-green") ? "green" : ""));
        }

        [Fact]
        public void StatisticsTabAddsAStatisticOfTheDriver()
        {
            Edit(1, "Statistics");
            // The existing 2023 row shows the year, championship name, team and race count.
            Assert.Equal(new[] { "2023", "Formula", "McLaren", "22" }, Enumerable.Range(1, 4).Select(i => In<Label>("tab-driver-stats-content", $"line-driver-statistics-value-{i}").text));

            In<Button>("tab-driver-stats", "AddButton").Click();
            // Text input 0 is the year, dropdown 1 the team and text input 3 the wins. The
            // championship is not picked, yet the saved row gets championship 1, Ferrari's
            // championship.
            In<IntegerField>("popup-window__driver-stat", "text-input", 0).value = 2022;
            SetValue("popup-window__driver-stat", "dropdown", 1, "Ferrari");
            In<IntegerField>("popup-window__driver-stat", "text-input", 3).value = 4;
            In<Button>("popup-window__driver-stat", "SaveButton").Click();

            DriverStat added = App.memory.DriverStats.Last();
            Assert.Equal((2, 2, 2022, 1, 1, 4), (added.Id, added.DriverId, added.Year, added.TeamId, added.ChampionshipId, added.Wins));
            // Rows are ordered by year, so the newly added 2022 row comes before 2023.
            Assert.Equal(new[] { "2022", "2023" }, Texts("tab-driver-stats-content", "line-driver-statistics-value-1"));
        }

        [Fact]
        public void ExternalStatisticsTabReplacesTheRowsFromAPastedTableAndClearsThemAfterConfirmation()
        {
            Edit(1, "External statistics");
            // Norris starts with a single external row, for 2019.
            Assert.Equal(new[] { "2019" }, Texts("tab-driver-statistics-content", "line-external-driver-statistics-value-1"));

            In<Button>("tab-driver-statistics-container", "AddButton").Click();
            // The pasted table is read by its headers: year, constructor, race entries, wins and
            // points. The Total row is not kept.
            In<TextField>("popup-window__stat", "text-input").value =
                "<table><tr><th>Year</th><th>Constructor</th><th>RE</th><th>W</th><th>PTS</th></tr>" +
                "<tr><td>2020</td><td>McLaren</td><td>17</td><td>0</td><td>97</td></tr><tr><td>2021</td><td>McLaren</td><td>22</td><td>0</td><td>160</td></tr><tr><td>Total</td></tr></table>";
            In<Button>("popup-window__stat", "SaveButton").Click();

            // The two parsed rows replace the 2019 row. RaceEntries and Points come from the RE
            // and PTS columns, and Podiums, absent from the table, becomes "-".
            Assert.Equal(new[] { ("2020", "McLaren", "17", "97", "-"), ("2021", "McLaren", "22", "160", "-") },
                App.memory.ExternalDriverStats.Select(stat => (stat.Year, stat.Team, stat.RaceEntries, stat.Points, stat.Podiums)));
            Assert.Equal(new[] { "2020", "2021" }, Texts("tab-driver-statistics-content", "line-external-driver-statistics-value-1"));

            // Clearing asks first; the second Cancel button in the container closes the prompt and
            // keeps both rows.
            Q<Button>("ClearButton").Click();
            Assert.Equal("Remove all the external statistics of this driver?", In<VisualElement>("tab-driver-statistics-container", "container").Q<Label>().text);
            In<Button>("tab-driver-statistics-container", "CancelButton", 1).Click();
            Assert.Equal(2, App.memory.ExternalDriverStats.Count);
            Q<Button>("ClearButton").Click();
            // Confirming with the second Save button deletes the rows, and the Clear button is
            // hidden once none are left.
            In<Button>("tab-driver-statistics-container", "SaveButton", 1).Click();

            Assert.Empty(App.memory.ExternalDriverStats);
            Assert.Equal(Visibility.Hidden, Q<Button>("ClearButton").style.visibility.value);
        }

        [Fact]
        public void RemoveAsksThenDeletesTheDriverWithContractsSkillsStatsAndChampionships()
        {
            // Remove button 1 belongs to Norris's row, and the prompt names him and what goes with
            // him.
            Q<Button>("cancel-button", 1).Click();
            Assert.Equal("Remove the driver Lando Norris with his contracts, skills and statistics?", Q<VisualElement>("container").Q<Label>().text);
            Q<Button>("CancelButton").Click();
            Assert.Equal(3, App.memory.Drivers.Count);

            Q<Button>("cancel-button", 1).Click();
            // Confirming deletes the driver and every row tied to him: his contract (Id 2),
            // skills, stats, championship entry and external stats. Leclerc's contract 1 stays.
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Charles Leclerc", "Alex Albon" }, Column(1));
            Assert.Equal(new[] { 1 }, App.memory.DriverContracts.Select(contract => contract.Id));
            Assert.DoesNotContain(App.memory.DriverSkills, skill => skill.DriverId == 2);
            Assert.Empty(App.memory.DriverStats);
            Assert.Empty(App.memory.DriverChampionships);
            Assert.Empty(App.memory.ExternalDriverStats);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeTheEdit()
        {
            // Edits go straight into App.memory while the driver is open, so a face change and a
            // new contract raise the contract count to 3 before anything is saved.
            Edit(0);
            In<Button>("appearance-selection-elements", "arrow-right-button", 0).Click();
            root.Query<Button>("tab-header").ToList().Single(header => header.text == "Contracts").Click();
            AddContract("mc");
            In<Button>("popup-window__contract-details", "SaveButton").Click();
            Assert.Equal(3, App.memory.DriverContracts.Count);

            // The bottom Cancel puts the database back as it was when the edit began, dropping the
            // new contract and resetting race to 1.
            In<Button>("tab-bottom-buttons", "CancelButton").Click();

            Assert.Equal(2, App.memory.DriverContracts.Count);
            Assert.Equal(1, App.memory.Drivers[0].SetFaceID["Race"]);
            Assert.Equal(new[] { "Charles Leclerc", "Lando Norris", "Alex Albon" }, Column(1));
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrAnAgeUnderSixteen()
        {
            // A new driver is born on 1 January 2024, and a name of one space counts as empty, so
            // both checks fail and both messages are listed.
            Q<Button>("AddButton").Click();
            In<TextField>("tab-driver-general-lines", "text-input").value = " ";
            Save();
            Assert.Equal(new[] { "The name cannot be empty", "The driver must be over 15 years old." }, Errors);

            In<TextField>("tab-driver-general-lines", "text-input").value = "Kimi";
            // December 2008 gives an age of 15 in week 1 of 2024, which is still refused; December
            // 2007 gives 16 and is accepted.
            SetValue("birth-date-year", "dropdown", 0, "2008");
            SetValue("birth-date-month", "dropdown", 0, "12");
            Save();
            Assert.Equal(new[] { "The driver must be over 15 years old." }, Errors);

            SetValue("birth-date-year", "dropdown", 0, "2007");
            Save();
            Assert.Equal(new[] { "Charles Leclerc", "Lando Norris", "Alex Albon", "Kimi" }, Column(1));
            // The day stays at 1, as set for the new driver, since only the year and month
            // changed.
            Assert.Equal(new DateTime(2007, 12, 1), App.memory.Drivers.Last().Birthday);
        }
    }
}
