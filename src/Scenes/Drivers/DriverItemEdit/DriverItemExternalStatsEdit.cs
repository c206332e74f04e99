/*
 * Builds the external-statistics tab for one driver from a UXML template, fills its column
 * headings with localized text, and wires an Add and a Clear button. Add opens a popup, and its
 * save replaces every stored stat row for this driver in App.memory with rows built from the
 * popup's dictionaries. Clear asks for confirmation and then removes those rows. Both paths end in
 * UpdateStats, which rebuilds the visible rows from Driver.ExternalDriverStats. Edits reach
 * App.memory when a popup is confirmed, so Validate returns an empty list and Save has nothing to
 * write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Scenes.Drivers.DriverItemEdit.DriverItemExternalStatsEditContent;
using Scenes.Drivers.DriverItemEdit.DriverItemExternalStatsEditContent.Popups;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    public class DriverItemExternalStatsEdit : DriverItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Drivers/tab-external-driver-statistics";

        /// <summary>
        /// The template is loaded from Resources on first access and cached in templatePrefab, so
        /// each instance loads it at most once.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;

        private Models.Person.Driver.DisplayDriver Driver { get; set; }

        private Button AddButton { get; set; }

        private Button ClearButton { get; set; }

        
        /// <summary>
        /// Looks the key up in the "ExternalDriverStats" phrase group and applies LineBreaks to the
        /// result.
        /// </summary>
        private readonly Func<string,string> translate = item => LangHelper.GetPhrase("ExternalDriverStats", item).LineBreaks();

        /// <summary>
        /// Member order is significant: heading label "tab-driver-statistics-heading-text-n" gets
        /// the phrase for member n-1. For example, text-3 shows Championship and text-18 shows
        /// WorldChampionship.
        /// </summary>
        private enum TitleElements
        {
            Year,
            Team,
            Championship,
            FreePracticeAppearances,
            RaceEntries,
            RaceStarts,
            Wins,
            Podiums,
            PolePositions,
            FastestLaps,
            FrontRowStarts,
            DidNotFinish,
            ReachedQ3,
            BestStart,
            BestResult,
            PointsFinishes,
            Points,
            WorldChampionship
        }
        
        /// <summary>
        /// These member names are used as phrase keys for the clear-confirmation popup.
        /// </summary>
        private enum Elements
        {
            RemoveStatistic,
            SaveButton,
            CancelButton
        }
        
        public DriverItemExternalStatsEdit(VisualElement root, VisualElement container, Models.Person.Driver.DisplayDriver driver)
        {
            Driver = driver;
            Panel = TemplatePrefab.CloneTree();

            var heading = Panel.Q<VisualElement>("tab-driver-statistics-heading");

            var titleElements = Enum.GetValues(typeof(TitleElements)).Cast<TitleElements>().ToList();
            // Range supplies the 1-based label suffixes, and Select's index supplies the 0-based
            // enum position. With 18 members this yields pairs (0, text-1) through (17, text-18),
            // so the template must contain all 18 labels.
            foreach (var item in  Enumerable.Range(1,titleElements.Count).Select((item, key) => new Tuple<int, Label>(key, heading.Q<Label>($"tab-driver-statistics-heading-text-{item}"))).ToList())
            {
                var (index, element) = item;
                element.text = translate($"{titleElements[index]}");
            }

            AddButton = Panel.Q<Button>("AddButton");
            ClearButton = Panel.Q<Button>("ClearButton");

            // The same content element is captured by both button handlers, so every rebuild
            // targets the same rows container.
            var content = Panel.Q<VisualElement>("tab-driver-statistics-content");

            UpdateStats(content);
            
            AddButton.RegisterCallback<ClickEvent>(_ =>
            {
                var popup =
                    new DriverItemExternalStatisticPopup(root, Panel.Q<VisualElement>("popup-window__stat"), Driver);
                // The save replaces rather than merges: this driver's old rows are removed first,
                // so the popup's value must be the complete set. Each dictionary must have "YEAR"
                // and "CONSTRUCTOR" keys, or the indexer throws. Every other column falls back to
                // "-", and Championship is always stored empty.
                popup.SaveButtonClicked += value =>
                {
                    App.memory.ExternalDriverStats.RemoveAll(item => item.DriverId == Driver.Id);
                    
                    foreach (var i in value)
                    {
                        var externalDriverStat = new Models.Person.Driver.ExternalDriverStat()
                        {
                            DriverId = Driver.Id,
                            Year = i["YEAR"],
                            Team = i["CONSTRUCTOR"],
                            Championship = "",
                            FreePracticeAppearances = i.GetValueOrDefault("FP", "-"),
                            RaceEntries = i.GetValueOrDefault("RE", "-"),
                            RaceStarts = i.GetValueOrDefault("RS", "-"),
                            Wins = i.GetValueOrDefault("W", "-"),
                            Podiums = i.GetValueOrDefault("PD", "-"),
                            PolePositions = i.GetValueOrDefault("PP", "-"),
                            FastestLaps = i.GetValueOrDefault("FL", "-"),
                            FrontRowStarts = i.GetValueOrDefault("FR", "-"),
                            DidNotFinish = i.GetValueOrDefault("DNF", "-"),
                            ReachedQ3 = i.GetValueOrDefault("Q3", "-"),
                            BestStart = i.GetValueOrDefault("BS", "-"),
                            BestResult = i.GetValueOrDefault("BR", "-"),
                            PointsFinishes = i.GetValueOrDefault("PF", "-"),
                            Points = i.GetValueOrDefault("PTS", "-"),
                            WorldChampionship = i.GetValueOrDefault("WC", "-")
                        };
                        App.memory.ExternalDriverStats.AddWithAutoId(externalDriverStat);
                    }
                    // The rows are rebuilt once, after all new stats have been added, rather than
                    // once per row.
                    UpdateStats(content);
                };
                popup.Show();
            });
            
            ClearButton.RegisterCallback<ClickEvent>(_ =>
            {
                // The removal happens only in SaveClick. Dismissing the popup any other way leaves
                // the stats untouched.
                var actionPopupElement = new ActionPopupElement(Panel.Q<VisualElement>("tab-driver-statistics-container")){
                    Message = translate($"{Elements.RemoveStatistic}"),
                    SaveButtonText = translate($"{Elements.SaveButton}"),
                    CancelButtonText = translate($"{Elements.CancelButton}")
                };
                actionPopupElement.SaveClick += () =>
                {
                    App.memory.ExternalDriverStats.RemoveAll(item => item.DriverId == Driver.Id);
                    UpdateStats(content);
                };
            });
            
            container.Add(Panel);
        }

        /// <summary>
        /// Clears the container and adds one element per stat. The Clear button is hidden when
        /// there are no stats; Visibility.Hidden keeps its layout space rather than removing it.
        /// </summary>
        private void UpdateStats(VisualElement content)
        {
            content.Clear();
            foreach (var item in Driver.ExternalDriverStats)
            {
                new DriverItemStatsEditContent.DriverItemExternalStatEditElement(content, item);
            }
            
            ClearButton.style.visibility = Driver.ExternalDriverStats.Any()
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void Save()
        {
            
        }
    }
}
