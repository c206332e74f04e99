/*
 * Shows the engine list with search, add, edit and remove, and swaps the same container to the
 * engine editor. Before add or edit it snapshots App.memory into LeftMenu's CurrentMemory; the
 * editor's cancel restores that snapshot and its save drops it, so on cancel all edits are rolled
 * back, including the company and project that add creates. Remove works directly on App.memory
 * without a snapshot, deleting the company and records tied to its id, then rebuilds the list with
 * the current search text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Engine;
using Scenes.Elements;
using Scenes.Engines.EngineItemEdit;
using Scenes.LeftMenu;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace Scenes.Engines
{
    public class Engines
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Engines/engines-list";

        private VisualTreeAsset TemplatePrefab
        {
            get { return templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        /// <summary>
        /// Held in LeftMenu, so the snapshot is shared outside this class.
        /// </summary>
        private static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }

        private BetterTextField SearchField { get; set; }

        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }

        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        private enum Elements
        {
            SearchPlaceholder,
            RemoveEngine,
            SaveButton,
            CancelButton
        }

        private readonly Func<String, String> translate = item => LangHelper.GetPhrase("Engine", item).LineBreaks();

        public Engines(VisualElement root, VisualElement element)
        {
            // Subscribed before any editor exists; each editor later receives these delegates.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            Initialize(root, element, panel);

            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = String.Empty;
            SearchField.Placeholder = translate($"{Elements.SearchPlaceholder}");
            SearchButton = panel.Q<Button>("SearchButton");
            SearchButton.clicked += () => { Initialize(root, element, panel, SearchField.value); };
            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () =>
            {
                // Snapshot taken before the new company and project are added, so cancel also
                // removes them.
                CurrentMemory = App.memory.Clone();
                element.Clear();
                // Three paint color keys are seeded so the General tab shows a color line for
                // each.
                var engineCompanyId = App.memory.EngineCompanies.AddWithAutoId(new EngineCompany()
                {
                    Name = "New",
                    Colors = new Dictionary<String, String>()
                    {
                        {"_PaintColor1", String.Empty},
                        {"_PaintColor2", String.Empty},
                        {"_PaintColor3", String.Empty}
                    },
                    Finance = 1
                });
                // A starting project for the current year with every parameter at 1 gives the
                // Parameters tab something to edit.
                App.memory.EngineLevels.AddWithAutoId(new EngineProject()
                {
                    EngineId = engineCompanyId,
                    Year = App.memory.Date.Year,
                    Power = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel),
                    Reliability = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel),
                    Heating = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel),
                    FuelEconomy = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel)
                } );
                var add = new EngineItemEdit.EngineItemEdit(root, element, new DisplayEngineCompany(engineCompanyId));
                // Adds the delegate values held now, CancelEvent and SaveEvent, rather than a live
                // link to these properties.
                add.CancelClicked += CancelClicked;
                add.SaveClicked += SaveClicked;
            };
            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement root, VisualElement element, VisualElement panel, String name = "")
        {
            // Case-insensitive substring match on Name, and a blank search keeps every company;
            // the index counts the filtered list, e.g. search "ta" over Alpha, Beta, Delta keeps
            // Beta and Delta at indexes 0 and 1.
            var engines = App.memory.EngineCompanies
                .Where(item => string.IsNullOrWhiteSpace(name) || item.Name.ToLower().Contains(name.ToLower()))
                .Select((item, index) => new Tuple<int, DisplayEngineCompany>(index, new DisplayEngineCompany(item.Id))).ToList();
            var mainScreenContentContainer = panel.Q<VisualElement>("main-screen-content-container");
            var mainScreenContentScroll = panel.Q<VisualElement>("main-screen-content-scroll");
            // Clearing the scroll makes repeated calls rebuild the list instead of appending to
            // it.
            mainScreenContentScroll.Clear();
            foreach (var (index, engine) in engines)
            {
                var engineItem = new EngineItem(mainScreenContentScroll, engine, index);
                engineItem.EditClicked += () =>
                {
                    // Same snapshot as for add; the closure edits this row's engine.
                    CurrentMemory = App.memory.Clone();
                    element.Clear();
                    var edit = new EngineItemEdit.EngineItemEdit(root, element, engine);
                    edit.CancelClicked += CancelClicked;
                    edit.SaveClicked += SaveClicked;
                };
                engineItem.RemoveClicked += () =>
                {
                    var popup = new ActionPopupElement(mainScreenContentContainer)
                    {
                        Message = translate($"{Elements.RemoveEngine}").Format(new Dictionary<String, object>(){{"Name", engine.Name}}),
                        SaveButtonText = translate($"{Elements.SaveButton}"),
                        CancelButtonText = translate($"{Elements.CancelButton}")
                    };
                    popup.SaveClick += () =>
                    {
                        // Deletes the company and its projects, contracts and logos by id; no
                        // snapshot is taken, so no editor cancel undoes it.
                        App.memory.EngineCompanies.RemoveAll(item => item.Id == engine.Id);
                        App.memory.EngineLevels.RemoveAll(item => item.EngineId == engine.Id);
                        App.memory.EngineContracts.RemoveAll(item => item.ComponentId == engine.Id); 
                        App.runtime.Resources.EngineLogos.RemoveAll(item => item.ExternalId == engine.Id);
                        // The rebuild keeps the current search filter.
                        Initialize(root, element, panel, SearchField.value);
                    };
                    
                };
            }            
            panel.TranslateUIToolkitText();
        }

        private void CancelEvent()
        {
            // Null when no add or edit session is open, so cancel then changes nothing.
            if(CurrentMemory == null) return;
            // Restores the pre-edit memory and ends the session.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }
        
        private void SaveEvent()
        {
            // Keeps the edited App.memory and discards the snapshot.
            CurrentMemory = null;
        }
    }
}
