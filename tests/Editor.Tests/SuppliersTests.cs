/*
 * Exercises the editor's Suppliers screen, which lists companies of four supplier kinds
 * (hydraulics, suspension, gearbox, brakes) in a single table, each company paired with one
 * project holding its Quality and Reliability. The constructor builds a fresh database for each
 * test. Tests then add, edit, retype, remove or cancel through the UI and check the list columns
 * along with the company, project, contract and logo collections. Gearbox has two companies and
 * contracts of mixed state, so that removing or retyping company 2 can be shown to leave company
 * 1's records alone.
 */
using System;
using System.Linq;
using ExtUI;
using Models.Suppliers.Brakes;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using Models.Suppliers.Suspension;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class SuppliersTests : ScreenTests
    {

        /// <summary>Starts the editor on a database with suppliers of each type and opens Suppliers from the left menu.</summary>
        public SuppliersTests()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            memory.HydraulicsCompanies.Add(new HydraulicsCompany { Id = 1, Name = "Moog", Finance = 6 });
            memory.HydraulicsProjects.Add(new HydraulicsProject { Id = 1, CompanyId = 1, Quality = 7, Reliability = 8 });
            memory.SuspensionCompanies.Add(new SuspensionCompany { Id = 1, Name = "Ohlins", Finance = 5 });
            memory.SuspensionProjects.Add(new SuspensionProject { Id = 1, CompanyId = 1, Quality = 6, Reliability = 5 });
            memory.GearboxCompanies.Add(new GearboxCompany { Id = 1, Name = "Hewland", Finance = 4 });
            memory.GearboxCompanies.Add(new GearboxCompany { Id = 2, Name = "Xtrac", Finance = 7 });
            memory.GearboxProjects.Add(new GearboxProject { Id = 1, CompanyId = 1, Quality = 4, Reliability = 9 });
            memory.GearboxProjects.Add(new GearboxProject { Id = 2, CompanyId = 2, Quality = 8, Reliability = 6 });
            // Gearbox company 2 has an active contract 1 and an inactive contract 2, and company 1
            // has the active contract 3; removing or retyping company 2 is expected to leave only
            // contract 3 behind.
            memory.GearboxContracts.Add(new GearboxContract { Id = 1, ComponentId = 2, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true, Salary = 100 });
            memory.GearboxContracts.Add(new GearboxContract { Id = 2, ComponentId = 2, TeamId = 2, YearStart = 2022, YearEnd = 2023, Salary = 50 });
            memory.GearboxContracts.Add(new GearboxContract { Id = 3, ComponentId = 1, TeamId = 3, YearStart = 2024, YearEnd = 2024, Active = true, Salary = 70 });
            memory.BrakesCompanies.Add(new BrakesCompany { Id = 1, Name = "Brembo", Finance = 8 });
            memory.BrakesProjects.Add(new BrakesProject { Id = 1, CompanyId = 1, Quality = 9, Reliability = 7 });
            memory.BrakesContracts.Add(new BrakesContract { Id = 1, ComponentId = 1, TeamId = 1, YearStart = 2024, YearEnd = 2026, Active = true, Salary = 80 });
            Open(memory, "Suppliers");
        }

        /// <summary>
        /// Reads one list column for every line: 1 name, 2 type, 3 Quality, 4 Reliability of the
        /// company's project.
        /// </summary>
        private string[] Column(int column) => Column($"line-suppliers-list-value-{column}");

        [Fact]
        public void ListShowsEverySupplierWithTypeAndParametersAndSearchFiltersByName()
        {
            // Lines are grouped by kind in the order hydraulics, suspension, gearbox, brakes, and
            // within a kind they follow the companies' order.
            Assert.Equal(new[] { "Moog", "Ohlins", "Hewland", "Xtrac", "Brembo" }, Column(1));
            Assert.Equal(new[] { "Hydraulics", "Suspension", "Gearbox", "Gearbox", "Brakes" }, Column(2));
            // Quality and Reliability come from each company's project, not from the company
            // record.
            Assert.Equal(new[] { "7", "6", "4", "8", "9" }, Column(3));
            Assert.Equal(new[] { "8", "5", "9", "6", "7" }, Column(4));

            // "TRA" matches only gearbox company 2, a part match regardless of case.
            Q<TextField>("SearchField").value = "TRA";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Xtrac" }, Column(1));
        }

        [Fact]
        public void AddOpensANewBrakesCompanyInTheEditor()
        {
            // Add creates a brakes company, brakes being the first choice in the type dropdown.
            Q<Button>("AddButton").Click();

            Assert.Equal("New", Q<TextField>("text-input").value);
            Assert.Equal("Brakes", Q<DropdownField>("dropdown").value);
            Assert.Equal(new[] { "Brakes", "Hydraulics", "Gearbox", "Suspension" }, Q<DropdownField>("dropdown").choices);
            // The new company takes id 2, with Finance and Reputation at 1 and one project at
            // Quality and Reliability 1.
            BrakesCompany company = App.memory.BrakesCompanies.Single(item => item.Id == 2);
            Assert.Equal(("New", 1, 1), (company.Name, company.Finance, company.Reputation));
            Assert.Equal((1, 1), App.memory.BrakesProjects.Where(item => item.CompanyId == 2).Select(item => (item.Quality, item.Reliability)).Single());
        }

        [Fact]
        public void EditAndSaveWritesTheGeneralTabAndTheParameters()
        {
            // Edit button 4 is the fifth line, the brakes company.
            Q<Button>("EditButton", 4).Click();
            Upload();
            Q<TextField>("text-input").value = "Brembo SpA";
            // Slider 0 on the first tab is Finance; slider indexes run across both tabs, so on the
            // second tab slider 1 is Reliability and slider 2 is Quality, as the assertions show.
            Q<SliderInt>("skill-slider", 0).value = 3;
            Q<Button>("tab-header", 1).Click();
            Q<SliderInt>("skill-slider", 1).value = 4;
            Q<SliderInt>("skill-slider", 2).value = 10;
            Q<Button>("SaveButton").Click();

            Assert.Equal(("Brembo SpA", 3), (App.memory.BrakesCompanies[0].Name, App.memory.BrakesCompanies[0].Finance));
            Assert.Equal((10, 4), (App.memory.BrakesProjects[0].Quality, App.memory.BrakesProjects[0].Reliability));
            // The uploaded logo is stored among BrakesLogos under the company id.
            Assert.NotNull(App.runtime.Resources.BrakesLogos.Single(item => item.ExternalId == 1).Texture);
            Assert.Equal(new[] { "Moog", "Ohlins", "Hewland", "Xtrac", "Brembo SpA" }, Column(1));
        }

        [Fact]
        public void RemoveAsksFirstThenDeletesTheCompanyItsProjectsAndContracts()
        {
            // Remove button 3 is the fourth line, gearbox company 2, and its prompt is the last
            // label on screen.
            Q<Button>("cancel-button", 3).Click();
            Assert.Equal("Remove Xtrac?", root.Query<Label>().ToList().Last().text);
            Q<Button>("CancelButton").Click();
            // Cancelling the prompt leaves all five lines.
            Assert.Equal(5, Column(1).Length);

            Q<Button>("cancel-button", 3).Click();
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Moog", "Ohlins", "Hewland", "Brembo" }, Column(1));
            // Company 2, its project and both of its contracts, active and inactive, are deleted;
            // company 1's contract 3 stays.
            Assert.Equal(new[] { 1 }, App.memory.GearboxCompanies.Select(item => item.Id));
            Assert.Equal(new[] { 1 }, App.memory.GearboxProjects.Select(item => item.CompanyId));
            Assert.Equal(new[] { 3 }, App.memory.GearboxContracts.Select(item => item.Id));
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeEdit()
        {
            Q<Button>("EditButton", 0).Click();
            Q<Button>("tab-header", 1).Click();
            Q<SliderInt>("skill-slider", 2).value = 2;
            // The slider writes to App.memory at once, so Quality is already 2 before any Save.
            Assert.Equal(2, App.memory.HydraulicsProjects[0].Quality);

            Q<Button>("CancelButton").Click();

            // Cancel restores Quality 7 both in memory and in the list.
            Assert.Equal(7, App.memory.HydraulicsProjects[0].Quality);
            Assert.Equal(new[] { "7", "6", "4", "8", "9" }, Column(3));
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrAMissingLogo()
        {
            Q<Button>("EditButton", 1).Click();
            Q<TextField>("text-input").value = " ";
            Q<Button>("SaveButton").Click();
            // An empty name and a missing logo are both reported; this company has no logo in the
            // fixture.
            Assert.Equal("The name cannot be empty", Q<Label>("input-error-label", 0).text);
            Assert.Contains(root.Query<Label>().ToList(), label => label.text == "You need to upload a logo");

            // A valid name alone does not pass while the logo is still missing: the stored name
            // stays unchanged, no logo is stored, and no list line is found after the refused
            // save.
            Q<TextField>("text-input").value = "Öhlins";
            Q<Button>("SaveButton").Click();

            Assert.Equal("Ohlins", App.memory.SuspensionCompanies[0].Name);
            Assert.Empty(App.runtime.Resources.SuspensionsLogos);
            Assert.Empty(Column(1));
        }

        [Fact]
        public void ChangingTheTypeMovesTheCompanyItsProjectLogoAndActiveContracts()
        {
            // Gearbox company 2 gets a logo and is moved to hydraulics.
            Q<Button>("EditButton", 3).Click();
            Upload();
            Q<DropdownField>("dropdown").value = "Hydraulics";
            Q<Button>("SaveButton").Click();

            // It now lists among the hydraulics companies, after company 1.
            Assert.Equal(new[] { "Moog", "Xtrac", "Ohlins", "Hewland", "Brembo" }, Column(1));
            Assert.Equal(new[] { "Hydraulics", "Hydraulics", "Suspension", "Gearbox", "Brakes" }, Column(2));
            HydraulicsCompany company = App.memory.HydraulicsCompanies.Single(item => item.Name == "Xtrac");
            // The moved company ends with id 2 and keeps its Finance of 7.
            Assert.Equal((2, 7), (company.Id, company.Finance));
            // Its project keeps Quality 8 and Reliability 6.
            Assert.Equal((8, 6), App.memory.HydraulicsProjects.Where(item => item.CompanyId == 2).Select(item => (item.Quality, item.Reliability)).Single());
            Assert.NotNull(App.runtime.Resources.HydraulicsLogos.Single(item => item.ExternalId == 2).Texture);
            // Only the active contract 1 is carried over, keeping component id 2, team, years and
            // salary; the inactive contract 2 is not recreated.
            HydraulicsContract contract = App.memory.HydraulicsContracts.Single();
            Assert.Equal((2, 1, 2024, 2025, true, 100), (contract.ComponentId, contract.TeamId, contract.YearStart, contract.YearEnd, contract.Active, contract.Salary));

            // Nothing of company 2 stays among the gearbox records: its project, both contracts
            // and its logo are gone, while company 1 and contract 3 remain.
            Assert.Equal(new[] { 1 }, App.memory.GearboxCompanies.Select(item => item.Id));
            Assert.Equal(new[] { 1 }, App.memory.GearboxProjects.Select(item => item.CompanyId));
            Assert.Equal(new[] { 3 }, App.memory.GearboxContracts.Select(item => item.Id));
            Assert.Empty(App.runtime.Resources.GearboxesLogos);
        }
    }
}
