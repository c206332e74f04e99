/*
 * Exercises the editor's Tyres screen through its buttons, fields and sliders, then checks both
 * the shown labels and the in-memory database. Every test starts from the constructor's fixture:
 * three companies, one project per company with equal values on all four compounds, and two
 * contracts. Q and Open come from the base ScreenTests. The tests cover listing and search, a
 * company without projects, adding, editing and saving, validation, removal behind a confirmation,
 * and the two ways an edit is abandoned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Suppliers.Tyre;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class TyresTests : ScreenTests
    {

        /// <summary>
        /// Id and CompanyId are both set to id, so project n belongs to company n; ParameterValue
        /// receives the given value along with 10 and 1 as they stand.
        /// </summary>
        private static TyreProject Project(int id, int performance, int wearResistance) => new TyreProject
        {
            Id = id,
            CompanyId = id,
            Parameters = new[] { "Hard", "Soft", "Intermediate", "Wet" }.ToDictionary(item => item, _ => new TyreParam
            {
                Performance = new ParameterValue(performance, 10, 1),
                WearResistance = new ParameterValue(wearResistance, 10, 1)
            })
        };

        /// <summary>Starts the editor on a database of three tyre companies and opens Tyres from the left menu.</summary>
        public TyresTests()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            memory.TyreCompanies.Add(new TyreCompany { Id = 1, Name = "Pirelli", Finance = 7 });
            memory.TyreCompanies.Add(new TyreCompany { Id = 2, Name = "Bridgestone", Finance = 5 });
            memory.TyreCompanies.Add(new TyreCompany { Id = 3, Name = "Michelin", Finance = 4 });
            // Pirelli gets performance 6 and wear 5, Bridgestone 4 and 8, and Michelin 3 and 3,
            // applied alike to Hard, Soft, Intermediate and Wet.
            memory.TyreProjects.AddRange(new[] { Project(1, 6, 5), Project(2, 4, 8), Project(3, 3, 3) });
            // TyreId here matches a company Id: contract 1 points at Bridgestone and contract 2 at
            // Michelin, which the removal test relies on.
            memory.TyreContracts.Add(new TyreContract { Id = 1, TyreId = 2, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.TyreContracts.Add(new TyreContract { Id = 2, TyreId = 3, TeamId = 2, YearStart = 2024, YearEnd = 2024, Active = true });
            Open(memory, "Tyres");
        }

        /// <summary>
        /// Collects the first-column label of every list row in display order, so assertions
        /// compare whole lists, including order.
        /// </summary>
        private string[] Names => root.Query<Label>("line-tyres-list-value-1").ToList().Select(label => label.text).ToArray();

        [Fact]
        public void ListShowsEveryCompanyAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Pirelli", "Bridgestone", "Michelin" }, Names);
            // Row index 1 is Bridgestone, whose finance of 5 fills column 2.
            Assert.Equal(("5", "6"), (Q<Label>("line-tyres-list-value-2", 1).text, Q<Label>("line-tyres-list-value-3", 1).text));

            // The lower-case name "Michelin" still matches the upper-case query, so this filter
            // does not depend on case.
            Q<TextField>("SearchField").value = "MICH";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Michelin" }, Names);
        }

        [Fact]
        public void ACompanyWithoutProjectsIsListedAndOpens()
        {
            App.memory.TyreProjects.RemoveAll(item => item.CompanyId == 3);
            // Clicking the menu entry again rebuilds the list from memory, which is how the
            // project removal above reaches the screen.
            Q<Button>("TyresButton").Click();

            Assert.Equal(new[] { "Pirelli", "Bridgestone", "Michelin" }, Names);
            // A company with no project still gets a row, with column 3 left blank.
            Assert.Equal("", Q<Label>("line-tyres-list-value-3", 2).text);

            Q<Button>("EditButton", 2).Click();
            Assert.Equal("Michelin", Q<TextField>("text-input").value);
        }

        [Fact]
        public void AddOpensANewCompanyWithAProjectForEachCompound()
        {
            Q<Button>("AddButton").Click();

            Assert.Equal("New", Q<TextField>("text-input").value);
            TyreCompany company = App.memory.TyreCompanies.Last();
            Assert.Equal(("New", 1), (company.Name, company.Finance));
            // The new company's project must hold exactly the four compound keys, in this order.
            Assert.Equal(new[] { "Hard", "Soft", "Intermediate", "Wet" }, App.memory.TyreProjects.Last(item => item.CompanyId == company.Id).Parameters.Keys);
        }

        [Fact]
        public void EditAndSaveWritesNameFinanceLogoAndParameters()
        {
            Q<Button>("EditButton", 1).Click();

            Q<TextField>("text-input").value = "Potenza";
            Q<SliderInt>("skill-slider").value = 9;
            // Upload supplies the logo that save requires; the refusal test below skips it and
            // fails.
            Upload();
            // Sliders 3 and 4 land on Soft performance and wear, while Hard performance keeps its
            // fixture value of 4.
            Q<SliderInt>("skill-slider", 3).value = 10;
            Q<SliderInt>("skill-slider", 4).value = 2;
            Q<Button>("SaveButton").Click();

            TyreCompany company = App.memory.TyreCompanies[1];
            Assert.Equal(("Potenza", 9), (company.Name, company.Finance));
            Assert.NotNull(App.runtime.Resources.TyreLogos.Single(item => item.ExternalId == 2).Texture);
            TyreParam soft = App.memory.TyreProjects[1].Parameters["Soft"];
            Assert.Equal((10, 2, 4), ((int)soft.Performance, (int)soft.WearResistance, (int)App.memory.TyreProjects[1].Parameters["Hard"].Performance));
            Assert.Equal(new[] { "Pirelli", "Potenza", "Michelin" }, Names);
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrNoLogo()
        {
            Q<Button>("EditButton", 0).Click();
            // A single space counts as an empty name, so the name is trimmed before it is checked.
            Q<TextField>("text-input").value = " ";
            Q<SliderInt>("skill-slider").value = 2;

            Q<Button>("SaveButton").Click();

            Assert.Equal("The name cannot be empty", Q<Label>("input-error-label", 0).text);
            Assert.Contains(root.Query<Label>(className: "error-element-label").ToList(), label => label.text == "You need to upload a logo");
            // A refused save writes nothing, neither name nor finance, and stores no logo.
            Assert.Equal(("Pirelli", 7), (App.memory.TyreCompanies[0].Name, App.memory.TyreCompanies[0].Finance));
            Assert.Empty(App.runtime.Resources.TyreLogos);
        }

        [Fact]
        public void RemoveAsksFirstThenDeletesTheCompanyItsProjectsAndContracts()
        {
            // The row button opens a confirmation; its CancelButton backs out and its SaveButton
            // confirms.
            Q<Button>("cancel-button", 2).Click();
            Assert.Contains(root.Query<Label>().ToList(), label => label.text == "Remove the tyre company Michelin?");
            Q<Button>("CancelButton").Click();
            Assert.Equal(3, App.memory.TyreCompanies.Count);

            Q<Button>("cancel-button", 2).Click();
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Pirelli", "Bridgestone" }, Names);
            Assert.DoesNotContain(App.memory.TyreProjects, item => item.CompanyId == 3);
            // Only contract 2, which points at Michelin, goes away with the company.
            Assert.Equal(new[] { 1 }, App.memory.TyreContracts.Select(item => item.Id));
            // After confirming, the dialog is gone.
            Assert.Empty(root.Query<Button>("CancelButton").ToList());
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeEdit()
        {
            Q<Button>("AddButton").Click();
            Q<TextField>("text-input").value = "Avon";

            // Cancel undoes changes in memory too, dropping both the added company and its
            // project.
            Q<Button>("CancelButton").Click();

            Assert.Equal(new[] { "Pirelli", "Bridgestone", "Michelin" }, App.memory.TyreCompanies.Select(item => item.Name));
            Assert.Equal(3, App.memory.TyreProjects.Count);
            Assert.Equal(new[] { "Pirelli", "Bridgestone", "Michelin" }, Names);
        }

        [Fact]
        public void LeavingAnEditThroughTheLeftMenuCountsAsCancel()
        {
            Q<Button>("AddButton").Click();

            // Leaving for another screen mid-edit throws away the unsaved addition just as Cancel
            // would.
            Q<Button>("EnginesButton").Click();
            Q<Button>("TyresButton").Click();

            Assert.Equal(new[] { "Pirelli", "Bridgestone", "Michelin" }, Names);
            Assert.Equal(3, App.memory.TyreProjects.Count);
        }
    }
}
