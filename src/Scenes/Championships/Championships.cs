/*
 * Shows the championship list screen and opens the editor for adding or editing. The constructor
 * clones the list template into element and fills it through Initialize, which rebuilds one
 * ChampionshipItem per championship matching the search text. Before the editor opens, a clone of
 * App.memory is stored in CurrentMemory, shared with the left menu; the editor's cancel then runs
 * CancelEvent, which restores that clone, and its save runs SaveEvent, which drops it. Removal
 * goes through a confirmation popup and changes App.memory directly, without a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Weekend;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Championships
{
    public class Championships
    {  
        private enum Elements
        {
            SearchPlaceholder,
            RemoveChampionship,
            SaveButton,
            CancelButton,
        }
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Championships/championships-list";
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        
        /// <summary>
        /// Static pass-through to LeftMenu's snapshot, so the snapshot is shared across screens
        /// rather than held by this instance.
        /// </summary>
        private static Memory CurrentMemory { get => Scenes.LeftMenu.LeftMenu.CurrentMemory; set => Scenes.LeftMenu.LeftMenu.CurrentMemory = value; }
        
        private BetterTextField SearchField { get; set; }
        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }
        
        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        private readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("Championship", item).LineBreaks();

        public Championships(VisualElement root, VisualElement element)
        {
            // These must be subscribed before any editor exists: the editor receives CancelClicked
            // and SaveClicked through +=, which copies the invocation list at that moment, so
            // handlers added here later would not reach an editor already opened.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            
            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            Initialize(root, element, panel);
            
            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = translate($"{Elements.SearchPlaceholder}");
            
            SearchButton = panel.Q<Button>("SearchButton");
            // Rebuilds the rows using the current text; an empty or whitespace search shows every
            // championship.
            SearchButton.clicked += () => Initialize(root, element, panel, SearchField.value);
            
            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () =>
            {
                // The snapshot is taken before the new championship is added, so cancelling the
                // editor restores memory without it.
                CurrentMemory = App.memory.Clone();
                
                element.Clear();
                
                var id = App.memory.Championships.AddWithAutoId(new Championship(){Name = "new", DriversOnTrackPerTeam = 2, MaxAge = 99, Simulated = true});
                
                var championshipItemEdit = new Scenes.Championships.ChampionshipItemEdit.ChampionshipItemEdit(root, element, new DisplayChampionship(id));
                championshipItemEdit.CancelClicked += CancelClicked;
                championshipItemEdit.SaveClicked += SaveClicked;
            };
            
            Helpers.LangHelper.TranslateUIToolkitText(panel);
        }

        private void Initialize(VisualElement root, VisualElement element, VisualElement panel, string name = "")
        {
            var mainScreenContentContainer = panel.Q<VisualElement>("main-screen-content-container");
            
            var mainScreenContentScroll = panel.Q<VisualElement>("main-screen-content-scroll");
            mainScreenContentScroll.Clear();
            
            // Case-insensitive substring match on the name; Select numbers the filtered rows, so
            // striping follows the visible rows, e.g. a search matching the 2nd and 5th
            // championships gives them indexes 0 and 1.
            foreach (var (index, championship) in App.memory.Championships
                                         .Where(item=> string.IsNullOrWhiteSpace(name) || item.Name.ToLower().Contains(name.ToLower()))
                                         .Select((item, index) => (index, championship: new DisplayChampionship(item.Id))).ToList())
            {
                var line = new ChampionshipItem(mainScreenContentScroll, championship, index);
                
                line.EditClicked += () =>
                {
                    CurrentMemory = App.memory.Clone();
                    
                    element.Clear();
                    
                    var championshipItemEdit = new Scenes.Championships.ChampionshipItemEdit.ChampionshipItemEdit(root, element, championship);
                    championshipItemEdit.CancelClicked += CancelClicked;
                    championshipItemEdit.SaveClicked += SaveClicked;
                };
                
                line.RemoveClicked += () =>
                {
                    var actionPopup = new ActionPopupElement(mainScreenContentContainer)
                    {
                        Message = translate($"{Elements.RemoveChampionship}").Format(new Dictionary<string, object>{{"Name", championship.Name}}),
                        SaveButtonText = translate($"{Elements.SaveButton}"),
                        CancelButtonText = translate($"{Elements.CancelButton}"),
                    };
                    
                    actionPopup.SaveClick += () =>
                    {
                        // Deletes the championship and every team, driver, stats and race event
                        // entry carrying its id, then rebuilds the list with the current search
                        // text so the filter stays applied.
                        App.memory.Championships.RemoveAll(item => item.Id == championship.Id);
                        App.memory.TeamChampionships.RemoveAll(item => item.ChampId == championship.Id);
                        App.memory.DriverChampionships.RemoveAll(item => item.ChampId == championship.Id);
                        App.memory.DriverStats.RemoveAll(item => item.ChampionshipId == championship.Id);
                        App.memory.RaceEvents.RemoveAll(item => item.ChampionshipId == championship.Id);
                        
                        Initialize(root, element, panel, SearchField.value);
                    };
                };
            }
            
            Helpers.LangHelper.TranslateUIToolkitText(panel);
        }

        /// <summary>
        /// Does nothing when no snapshot exists, e.g. when a save has already cleared it; otherwise
        /// App.memory is replaced by a fresh clone of the snapshot and the snapshot is released.
        /// </summary>
        private void CancelEvent()
        {
            if (CurrentMemory == null)
                return;
            
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }

        private void SaveEvent()
        {
            CurrentMemory = null;
        }
    }
}
