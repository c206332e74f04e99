/*
 * Drives the engine-company screen through its named UI elements and checks both the visible list
 * and the database held in App.memory. The constructor builds a one-week-into-2024 database of
 * three companies, each with one 2024 engine project, plus two active contracts, then opens the
 * screen through ScreenTests.Open. Each test then finds controls by name and tree index with Q,
 * clicks or sets them, and asserts against App.memory, App.runtime.Resources or the list labels.
 * Names reads only labels present in the tree, so it comes back empty while the company editor
 * replaces the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Suppliers.Engine;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class EnginesTests : ScreenTests
    {

        /// <summary>Starts the editor on a database of three engine companies, two with contracts, and opens Engines from the left menu.</summary>
        public EnginesTests()
        {
            // The current year 2024 is the year the Add test expects on a new company's engine
            // project.
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            // Powers 9, 8 and 7 let each row be told apart by its power column, and each id
            // doubles as the project id and its EngineId link.
            foreach (var (id, name, power) in new[] { (1, "Ferrano", 9), (2, "Mercer", 8), (3, "Hondo", 7) })
            {
                // All three companies share one colour set, so the colour tests can check that
                // only the picked slot changes.
                memory.EngineCompanies.Add(new EngineCompany { Id = id, Name = name, Finance = 5, CarOvalBgColor = "#CC0000", CarOvalTextColor = "#FFFFFF",
                    Colors = new Dictionary<string, string> { { "_PaintColor1", "#CC0000" }, { "_PaintColor2", "#000000" }, { "_PaintColor3", "#FFFF00" } } });
                // Reliability 6, heating 5 and fuel economy 4 are the same for every company, so
                // the second row's columns read 8, 6, 5, 4.
                memory.EngineLevels.Add(new EngineProject { Id = id, EngineId = id, Year = 2024, Power = new ParameterValue(power, 10, 1),
                    Reliability = new ParameterValue(6, 10, 1), Heating = new ParameterValue(5, 10, 1), FuelEconomy = new ParameterValue(4, 10, 1) });
            }
            // This contract points at company 3 and is the one the remove test expects to
            // disappear; contract 2 on company 1 must survive it.
            memory.EngineContracts.Add(new EngineContract { Id = 1, ComponentId = 3, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.EngineContracts.Add(new EngineContract { Id = 2, ComponentId = 1, TeamId = 2, YearStart = 2024, YearEnd = 2025, Active = true });
            // Open writes this database to a temp file, launches the program on it and clicks the
            // EnginesButton.
            Open(memory, "Engines");
        }

        private string[] Names => root.Query<Label>("line-engines-list-value-1").ToList().Select(label => label.text).ToArray();

        /// <summary>
        /// Opens the popup of colour slot line, types the value and closes with button; passing
        /// CloseButton instead dismisses it without picking.
        /// </summary>
        private void PickColor(int line, string color, string button = "PickButton")
        {
            // The index counts pick-color buttons in tree order: in the edit test slot 0 ends up
            // in CarOvalBgColor and slot 3 in the second paint colour.
            Q<Button>("pick-color-button", line).Click();
            Q<TextField>("color-input").value = color;
            Q<Button>(button).Click();
        }

        [Fact]
        public void ListShowsEveryCompanyAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Ferrano", "Mercer", "Hondo" }, Names);
            // On the second row, columns 2 to 5 show power, reliability, heating and fuel economy
            // as whole numbers.
            Assert.Equal(new[] { "8", "6", "5", "4" }, Enumerable.Range(2, 4).Select(i => Q<Label>($"line-engines-list-value-{i}", 1).text));

            // Upper-case "HON" still finds the third company, so the match does not depend on
            // case.
            Q<TextField>("SearchField").value = "HON";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Hondo" }, Names);
        }

        [Fact]
        public void AddOpensTheEditorOnANewCompanyWithACurrentYearProject()
        {
            // The new company takes id 4, and its project is found through EngineId 4.
            Q<Button>("AddButton").Click();

            Assert.Equal("New", Q<TextField>("text-input").value);
            EngineCompany company = App.memory.EngineCompanies.Single(item => item.Id == 4);
            Assert.Equal(new[] { "_PaintColor1", "_PaintColor2", "_PaintColor3" }, company.Colors.Keys);
            EngineProject project = App.memory.EngineLevels.Single(item => item.EngineId == 4);
            // The new project is dated to the current year and its parameters start at 1.
            Assert.Equal((2024, 1, 1), (project.Year, (int)project.Power, (int)project.FuelEconomy));
        }

        [Fact]
        public void EditAndSaveWritesNameFinanceLogoColoursAndParameters()
        {
            Q<Button>("EditButton", 1).Click();
            Q<TextField>("text-input").value = "Mercedes";
            // Slider 0 holds the finance value, as the saved Finance of 9 shows.
            Q<SliderInt>("skill-slider", 0).value = 9;
            PickColor(0, "#FFD700");
            PickColor(3, "#0050A0");
            // Without a logo the save is refused, so one is uploaded before saving.
            Upload();
            // Slider 2 is the power, which the list shows as 10 after the save.
            Q<SliderInt>("skill-slider", 2).value = 10;
            Q<Button>("SaveButton").Click();

            EngineCompany company = App.memory.EngineCompanies[1];
            // The oval text colour keeps "#FFFFFF" because only slots 0 and 3 were picked.
            Assert.Equal(("Mercedes", 9, "#FFD700", "#FFFFFF"), (company.Name, company.Finance, company.CarOvalBgColor, company.CarOvalTextColor));
            Assert.Equal(new[] { "#CC0000", "#0050A0", "#FFFF00" }, company.Colors.Values);
            // The uploaded logo is stored under the edited company's id, 2.
            Assert.NotNull(App.runtime.Resources.EngineLogos.Single(item => item.ExternalId == 2).Texture);
            Assert.Equal(new[] { "Ferrano", "Mercedes", "Hondo" }, Names);
            Assert.Equal("10", Q<Label>("line-engines-list-value-2", 1).text);
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrNoLogo()
        {
            Q<Button>("EditButton", 0).Click();
            // A name of one space counts as empty.
            Q<TextField>("text-input").value = " ";
            Q<Button>("SaveButton").Click();
            Assert.Equal("The name cannot be empty", Q<Label>("input-error-label", 0).text);
            // One click shows both the name error and the missing-logo error.
            Assert.Contains(root.Query<Label>().ToList(), label => label.text == "You need to upload a logo");

            Upload();
            // After the logo upload the name is still empty, so the second save is refused too.
            Q<TextField>("text-input").value = "";
            Q<Button>("SaveButton").Click();

            // A refused save leaves the database and the logo store untouched, and the editor
            // stays open, so no list rows are found.
            Assert.Equal("Ferrano", App.memory.EngineCompanies[0].Name);
            Assert.Empty(App.runtime.Resources.EngineLogos);
            Assert.Empty(Names);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAfterAnAddOrAnEdit()
        {
            Q<Button>("AddButton").Click();
            Q<Button>("CancelButton").Click();
            // Cancelling the add removes the new company's engine project as well, leaving three.
            Assert.Equal(3, App.memory.EngineLevels.Count);
            Assert.Equal(new[] { "Ferrano", "Mercer", "Hondo" }, Names);

            Q<Button>("EditButton", 2).Click();
            Q<SliderInt>("skill-slider", 2).value = 1;
            // The slider writes into App.memory at once, before any save, so Cancel has to restore
            // the earlier state.
            Assert.Equal(1, (int)App.memory.EngineLevels[2].Power);
            Q<Button>("CancelButton").Click();

            Assert.Equal(7, (int)App.memory.EngineLevels[2].Power);
            // The restored power 7 is also what the third row shows.
            Assert.Equal("7", Q<Label>("line-engines-list-value-2", 2).text);
        }

        [Fact]
        public void RemoveAfterConfirmationDeletesTheCompanyItsLevelsAndItsContracts()
        {
            // A row's cancel-button starts removal; index 2 is the third company, and a
            // confirmation popup opens.
            Q<Button>("cancel-button", 2).Click();
            Assert.Equal("Remove the engine company Hondo?", Q<VisualElement>("container").Q<Label>().text);
            // CancelButton in the popup drops the removal and keeps all three companies.
            Q<Button>("CancelButton").Click();
            Assert.Equal(3, App.memory.EngineCompanies.Count);

            Q<Button>("cancel-button", 2).Click();
            // SaveButton in the popup confirms the removal.
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Ferrano", "Mercer" }, Names);
            Assert.DoesNotContain(App.memory.EngineLevels, item => item.EngineId == 3);
            // Only the contract of company 3 goes; the one with ComponentId 1 stays.
            Assert.Equal(new[] { 1 }, App.memory.EngineContracts.Select(item => item.ComponentId));
        }

        [Fact]
        public void ColourPopupPicksOnlyAValidColourAndCloseKeepsTheOldOne()
        {
            Q<Button>("EditButton", 0).Click();
            Q<Button>("pick-color-button", 2).Click();
            // Slot 2 is the first paint colour, and the popup opens filled with its current value.
            Assert.Equal("#CC0000", Q<TextField>("color-input").value);

            // Five hex digits is not a valid colour, so picking it leaves the slot unchanged.
            Q<TextField>("color-input").value = "#12345";
            Q<Button>("PickButton").Click();
            // The slot label shows the colour without its leading "#".
            Assert.Equal("CC0000", Q<Label>("line-teams-pilots-value-2", 2).text);

            Q<TextField>("color-input").value = "#123456";
            // Close drops even a valid typed colour and removes the popup.
            Q<Button>("CloseButton").Click();
            Assert.Equal("CC0000", Q<Label>("line-teams-pilots-value-2", 2).text);
            Assert.Empty(root.Query<TextField>("color-input").ToList());
        }
    }
}
