/*
 * Shows the searchable list of tracks and switches to the edit screen when a track is clicked.
 * Opening the editor clones App.memory into a snapshot held on LeftMenu. Cancel restores
 * App.memory from that snapshot, and save just drops it. The list is rebuilt from App.memory at
 * construction and on each search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Weekend;
using Scenes.Elements;
using Scenes.LeftMenu;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tracks
{
    public class Tracks
    {
        private enum Elements
        {
            SearchPlaceholder,
        }

        private readonly Func<string, string> translate = (item) => $"Tracks".GetPhrase(item).LineBreaks();

        private VisualTreeAsset _templatePrefab;
        private static string Template => "Tracks/tracks-list";
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        /// <summary>
        /// The snapshot lives on LeftMenu, so it is shared state beyond this instance.
        /// </summary>
        private static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }
        private BetterTextField SearchField { get; set; }
        private Button SearchButton { get; set; }
        
        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        public Tracks(VisualElement root, VisualElement element)
        {
            // These internal handlers are attached first. Edit screens are later wired to these
            // same actions.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            
            TemplateContainer panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            
            // The first fill uses an empty filter, which lists all tracks.
            Initialize(root, element, panel);

            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = translate($"{Elements.SearchPlaceholder}");
            
            SearchButton = panel.Q<Button>("SearchButton");
            SearchButton.clicked += () =>
            {
                // Rebuilds the list, filtered by the current search text.
                Initialize(root, element, panel, SearchField.value);
            };
            
            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement root, VisualElement element, VisualElement panel, string name = "")
        {
            // Matching is a case-insensitive substring test on Country, and a blank filter keeps
            // every track. Indices are numbered after filtering, so striping follows the displayed
            // order. For example, two matches out of five tracks get indices 0 and 1. Each
            // DisplayTrack is created from the track's Id.
            List<Tuple<int, DisplayTrack>> items = App.memory.Tracks.Where(item => string.IsNullOrWhiteSpace(name) || item.Country.ToLower().Contains(name.ToLower()))
                .Select((item, index) => new Tuple<int, DisplayTrack>(index, new DisplayTrack(item.Id))).ToList();
            
            VisualElement scrollView = panel.Q<VisualElement>("main-screen-content-scroll");
            // Clearing first makes a search replace the rows instead of appending to them.
            scrollView.Clear();

            foreach (Tuple<int, DisplayTrack> tuple in items)
            {
                tuple.Deconstruct(out int index, out DisplayTrack track);
                
                TrackItem item = new TrackItem(scrollView, track, index);
                item.Clicked += () =>
                {
                    // The snapshot is taken when editing starts, so cancel can put App.memory back
                    // as it was before.
                    CurrentMemory = App.memory.Clone();
                    // The list is removed and the edit screen is built in the same element.
                    element.Clear();
                    TrackItemEdit.TrackItemEdit edit = new TrackItemEdit.TrackItemEdit(root, element, track);
                    // Delegates are immutable, so this copies the invocation lists as they are
                    // now. Handlers added to CancelClicked or SaveClicked later are not reached by
                    // this edit screen.
                    edit.CancelClicked += CancelClicked;
                    edit.SaveClicked += SaveClicked;
                };
            }
        }
        
        private void CancelEvent()
        {
            // Without a snapshot there is nothing to restore, e.g. when no edit was opened.
            if (CurrentMemory == null) return;
            // A clone of the snapshot is installed rather than the snapshot object itself, and
            // then the snapshot is cleared.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }
        
        private void SaveEvent()
        {
            // Saving keeps App.memory as edited and discards the snapshot.
            CurrentMemory = null;
        }
    }
}
