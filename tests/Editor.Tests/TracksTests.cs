/*
 * Drives the editor's Tracks screen through its UI elements: the constructor seeds three tracks
 * and opens the screen, and each test then searches, edits, saves or cancels by setting field
 * values and clicking buttons. Assertions check the visible list labels, the in-memory database in
 * App.memory and the runtime resources. Opening the form and a successful save go through
 * coroutines, so the tests run them until idle before checking state.
 */
using System;
using System.Linq;
using ExtUI;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Editor.Tests
{
    public class TracksTests : ScreenTests
    {

        /// <summary>Starts the editor on a database of three tracks and opens Tracks from the left menu.</summary>
        public TracksTests()
        {
            var memory = new Memory { Date = new Date { Year = 2024, Week = 1 } };
            // Ids 1 to 3 sit in list rows 0 to 2, and each track's slow corners, fast corners and
            // straights sum to ten.
            memory.Tracks.Add(new Track { Id = 1, Shortcode = "ITA", Country = "Italy", OvertakeDifficulty = 4, TyreWear = 6, RainPossibility = 20, FuelConsumption = 7, SlowCorners = 3, FastCorners = 3, Straights = 4 });
            memory.Tracks.Add(new Track { Id = 2, Shortcode = "GBR", Country = "Great Britain", OvertakeDifficulty = 5, TyreWear = 7, RainPossibility = 45, FuelConsumption = 6, SlowCorners = 2, FastCorners = 5, Straights = 3 });
            memory.Tracks.Add(new Track { Id = 3, Shortcode = "JPN", Country = "Japan", OvertakeDifficulty = 8, TyreWear = 5, RainPossibility = 35, FuelConsumption = 5, SlowCorners = 4, FastCorners = 4, Straights = 2 });
            Open(memory, "Tracks");
        }

        /// <summary>
        /// Column 1 of every list row holds the country, read in display order.
        /// </summary>
        private string[] Countries => root.Query<Label>("line-tracks-list-value-1").ToList().Select(label => label.text).ToArray();

        private void Edit(int row)
        {
            Q<Button>("EditButton", row).Click();
            // Draining the coroutines lets the caller find the form's fields after the click.
            Coroutines.RunUntilIdle();
        }

        private void SetCorners(int slow, int fast, int straights)
        {
            // Sliders 3 to 5 hold the three counts whose sum the form shows in line-value.
            Q<SliderInt>("skill-slider", 3).value = slow;
            Q<SliderInt>("skill-slider", 4).value = fast;
            Q<SliderInt>("skill-slider", 5).value = straights;
        }

        [Fact]
        public void ListShowsEveryTrackAndSearchFiltersByCountry()
        {
            Assert.Equal(new[] { "Italy", "Great Britain", "Japan" }, Countries);
            // Columns 2 to 5 of row 1 (Great Britain) show overtake difficulty 5, tyre wear 7,
            // rain 45 and fuel 6.
            Assert.Equal(new[] { "5", "7", "45", "6" }, Enumerable.Range(2, 4).Select(i => Q<Label>($"line-tracks-list-value-{i}", 1).text));

            // Uppercase JAP still matches Japan, so the filter ignores case.
            Q<TextField>("SearchField").value = "JAP";
            Q<Button>("SearchButton").Click();

            Assert.Equal(new[] { "Japan" }, Countries);
        }

        [Fact]
        public void EditAndSaveWritesTheTrackAndItsPreview()
        {
            // Row 1 is Great Britain, the track with Id 2.
            Edit(1);

            Q<TextField>("text-input").value = "Silverstone";
            Q<SliderInt>("skill-slider", 0).value = 9;
            Q<IntegerField>("text-input").value = 60;
            SetCorners(2, 4, 4);
            // 2 + 4 + 4 gives 10, the sum Save accepts.
            Assert.Equal("10", Q<Label>("line-value").text);
            Upload();
            Q<Button>("SaveButton").Click();
            Coroutines.RunUntilIdle();

            Track track = App.memory.Tracks.Single(item => item.Id == 2);
            Assert.Equal(("Silverstone", 9.0, 60, 2, 4, 4), (track.Country, track.OvertakeDifficulty, track.RainPossibility, track.SlowCorners, track.FastCorners, track.Straights));
            Assert.NotNull(App.runtime.Resources.Tracks.Single(item => item.ExternalId == 2).Texture);
            Assert.Equal(new[] { "Italy", "Silverstone", "Japan" }, Countries);
        }

        [Fact]
        public void SaveRefusesAnEmptyNameOrASumOtherThanTen()
        {
            Edit(0);
            SetCorners(5, 5, 5);
            // 5 + 5 + 5 shows 15, so Save fails with the sum error under error label 7.
            Assert.Equal("15", Q<Label>("line-value").text);
            Q<Button>("SaveButton").Click();
            Assert.StartsWith("The sum of fast corners", Q<Label>("input-error-label", 7).text);

            // 2 + 3 + 5 is 10, which leaves the blank name as the only error.
            SetCorners(2, 3, 5);
            Q<TextField>("text-input").value = " ";
            Q<Button>("SaveButton").Click();
            Assert.Equal("The name cannot be empty", Q<Label>("input-error-label", 0).text);

            // Neither refused save changes the stored track, and no list rows appear because the
            // form stays open.
            Assert.Equal(("Italy", 3, 3, 4), (App.memory.Tracks[0].Country, App.memory.Tracks[0].SlowCorners, App.memory.Tracks[0].FastCorners, App.memory.Tracks[0].Straights));
            Assert.Empty(root.Query<Label>("line-tracks-list-value-1").ToList());
        }

        [Fact]
        public void CancelPutsTheDatabaseBackAsItWasBeforeEdit()
        {
            Edit(2);
            // The database is changed behind the form, so Cancel must restore the state taken when
            // editing began and not merely drop the form input.
            App.memory.Tracks[2].Country = "Changed";
            Q<TextField>("text-input").value = "Suzuka";

            Q<Button>("CancelButton").Click();

            Assert.Equal("Japan", App.memory.Tracks[2].Country);
            Assert.Equal(new[] { "Italy", "Great Britain", "Japan" }, Countries);
        }
    }
}
