/*
 * Drives the sponsors screen through its named controls and checks the list, App.memory.Sponsors,
 * the sponsor contracts and the sponsor logos in App.runtime.Resources. The constructor builds a
 * database of three sponsors, where sponsor 2 holds contracts 1 and 3, sponsor 3 holds contract 2
 * and sponsor 1 holds none, then opens the screen. Each test adds, edits, removes or cancels, and
 * asserts on both memory and the list. A save needs a non-blank name and both logos, dark and
 * light.
 */
using System;
using System.Linq;
using ExtUI;
using Models.Sponsor;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class SponsorsTests : ScreenTests
    {

        /// <summary>Starts the editor on a database of three sponsors, two of them under contract, and opens Sponsors.</summary>
        public SponsorsTests()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            memory.Sponsors.Add(new Sponsor { Id = 1, Name = "Petronas", Finance = 8, Reputation = 7 });
            memory.Sponsors.Add(new Sponsor { Id = 2, Name = "Shell", Finance = 9, Reputation = 9 });
            memory.Sponsors.Add(new Sponsor { Id = 3, Name = "Rolex", Finance = 7, Reputation = 8 });
            // Sponsor 2 holds two contracts, so removing it must delete both.
            memory.SponsorContracts.Add(new SponsorContract { Id = 1, SponsorId = 2, TeamId = 1, YearStart = 2024, YearEnd = 2025, Active = true });
            memory.SponsorContracts.Add(new SponsorContract { Id = 2, SponsorId = 3, TeamId = 1, YearStart = 2024, YearEnd = 2024, Active = true });
            memory.SponsorContracts.Add(new SponsorContract { Id = 3, SponsorId = 2, TeamId = 2, YearStart = 2024, YearEnd = 2026, Active = true });
            Open(memory, "Sponsors");
        }

        /// <summary>
        /// Reads the name column; it is empty while the editor replaces the list.
        /// </summary>
        private string[] Names => root.Query<Label>("line-suppliers-list-value-1").ToList().Select(label => label.text).ToArray();

        [Fact]
        public void ListShowsEverySponsorAndSearchFiltersByName()
        {
            Assert.Equal(new[] { "Petronas", "Shell", "Rolex" }, Names);
            // The second row's columns 2 and 3 show its finance and reputation, both 9.
            Assert.Equal(new[] { "9", "9" }, new[] { 2, 3 }.Select(i => Q<Label>($"line-suppliers-list-value-{i}", 1).text));

            // Upper-case "SHE" still matches the second sponsor.
            Q<TextField>("SearchField").value = "SHE";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Shell" }, Names);

            Q<TextField>("SearchField").value = "ROL";
            // Refreshing the list without clicking Search keeps the old filter, so only the second
            // sponsor stays.
            Q<ListView>("main-screen-content-scroll").RefreshItems();

            Assert.Equal(new[] { "Shell" }, Names);
        }

        [Fact]
        public void AddOpensANewSponsorInTheEditor()
        {
            Q<Button>("AddButton").Click();

            Sponsor added = App.memory.Sponsors.Last();
            // The new sponsor takes id 4, the name "New", and finance and reputation of 1.
            Assert.Equal((4, "New", 1, 1), (added.Id, added.Name, added.Finance, added.Reputation));
            Assert.Equal("New", Q<TextField>("text-input").value);
            // The only skill-slider shows the new sponsor's finance.
            Assert.Equal(1, Q<SliderInt>("skill-slider").value);
        }

        [Fact]
        public void EditAndSaveWritesNameFinanceAndBothLogos()
        {
            Q<Button>("EditButton", 2).Click();

            Q<TextField>("text-input").value = "Rolex SA";
            // The slider sets finance only; the reputation stays 8.
            Q<SliderInt>("skill-slider").value = 4;
            // select-file-button 0 and 1 upload the two logos, which are stored as types IDark and
            // ILight.
            Upload("select-file-button", 0);
            Upload("select-file-button", 1);
            Q<Button>("SaveButton").Click();

            Assert.Equal(("Rolex SA", 4, 8), (App.memory.Sponsors[2].Name, App.memory.Sponsors[2].Finance, App.memory.Sponsors[2].Reputation));
            // Both logos are stored under sponsor 3; their types are sorted, since their order is
            // not part of the check.
            Assert.Equal(new[] { "IDark", "ILight" }, App.runtime.Resources.SponsorsLogos.Where(logo => logo.ExternalId == 3).Select(logo => logo.Type).OrderBy(type => type));
            Assert.Equal(new[] { "Petronas", "Shell", "Rolex SA" }, Names);
        }

        [Fact]
        public void RemoveAsksThenDeletesTheSponsorItsContractsAndLogos()
        {
            // The second sponsor gets both logos first, so the removal can be seen to delete them.
            Q<Button>("EditButton", 1).Click();
            Upload("select-file-button", 0);
            Upload("select-file-button", 1);
            Q<Button>("SaveButton").Click();
            // A row's cancel-button asks to remove that sponsor through a confirmation popup.
            Q<Button>("cancel-button", 1).Click();
            Assert.Equal("Remove the sponsor Shell and its contracts?", Q<VisualElement>("container").Q<Label>().text);
            // CancelButton in the popup keeps the sponsor.
            Q<Button>("CancelButton").Click();
            Assert.Equal(3, App.memory.Sponsors.Count);

            Q<Button>("cancel-button", 1).Click();
            // SaveButton in the popup confirms the removal.
            Q<Button>("SaveButton").Click();

            Assert.Equal(new[] { "Petronas", "Rolex" }, Names);
            // Contracts 1 and 3 belonged to sponsor 2, so only contract 2 remains.
            Assert.Equal(new[] { 2 }, App.memory.SponsorContracts.Select(contract => contract.Id));
            Assert.Empty(App.runtime.Resources.SponsorsLogos);
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeAdd()
        {
            Q<Button>("AddButton").Click();
            Q<TextField>("text-input").value = "Red Bull";

            // Cancel removes the added sponsor together with its typed name.
            Q<Button>("CancelButton").Click();

            Assert.Equal(new[] { "Petronas", "Shell", "Rolex" }, App.memory.Sponsors.Select(sponsor => sponsor.Name));
            Assert.Equal(new[] { "Petronas", "Shell", "Rolex" }, Names);
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrAMissingLogo()
        {
            Q<Button>("EditButton", 0).Click();
            // The slider change is not saved, because the save that follows is refused.
            Q<SliderInt>("skill-slider").value = 2;
            Q<Button>("SaveButton").Click();
            // The first sponsor has no logos yet, so each of the two slots shows its own error.
            Assert.Equal(new[] { "You need to upload a logo", "You need to upload a logo" }, Errors);

            Upload("select-file-button", 0);
            // Uploading one logo clears that slot's error at once, without a save.
            Assert.Equal(new[] { "You need to upload a logo" }, Errors);
            Upload("select-file-button", 1);
            // A name of one space counts as empty.
            Q<TextField>("text-input").value = " ";
            Q<Button>("SaveButton").Click();
            Assert.Equal(new[] { "The name cannot be empty" }, Errors);

            // Refused saves leave the sponsor's name and finance as they were and store no logos,
            // and the editor stays open, so the list is not shown.
            Assert.Equal(("Petronas", 8), (App.memory.Sponsors[0].Name, App.memory.Sponsors[0].Finance));
            Assert.Empty(App.runtime.Resources.SponsorsLogos);
            Assert.Empty(Names);
        }
    }
}
