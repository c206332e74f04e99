/*
 * Shows the searchable list of tyre companies and opens the editor for a new or existing one.
 * Before an editor opens, all of App.memory is cloned into CurrentMemory, which lives in LeftMenu.
 * The editor then changes App.memory directly: Cancel restores it from that clone, and Save just
 * drops the clone. Removing a company asks for confirmation in a popup, writes straight to
 * App.memory and rebuilds the list with the current search text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models;
using Scenes.Elements;
using Scenes.LeftMenu;
using Scenes.Tyres.TyreItemEdit;
using Models.Suppliers.Tyre;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tyres
{
    public class Tyres
    {
        private static string Template => "Tyres/tyres-list";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        /// <summary>
        /// The snapshot is stored in LeftMenu, so other code shares it. A null value means no edit
        /// is pending.
        /// </summary>
        private static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }
        private BetterTextField SearchField { get; set; }
        private Button SearchButton { get; set; }
        private Button AddButton { get; set; }

        private enum Elements
        {
            SearchPlaceholder,
            RemoveTyre,
            SaveButton,
            CancelButton,
        }

        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("Tyre", item).LineBreaks();

        public Tyres(VisualElement root, VisualElement element)
        {
            // These handlers are attached first because editors copy the delegate value when they
            // subscribe. A handler added to these actions after an editor opens will not run for
            // that editor.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;

            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);

            Initialize(root, element, panel);

            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = translate($"{Elements.SearchPlaceholder}");

            SearchButton = panel.Q<Button>("SearchButton");
            SearchButton.clicked += () =>
            {
                Initialize(root, element, panel, SearchField.value);
            };

            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () =>
            {
                // The snapshot is taken before the new company and project are added, so Cancel
                // restores memory without them.
                CurrentMemory = App.memory.Clone();
                element.Clear();

                // AddWithAutoId returns the assigned id, which links the new project and the
                // display wrapper to this company.
                var id = App.memory.TyreCompanies.AddWithAutoId(new TyreCompany
                {
                    Name = "New",
                    Finance = 1
                });

                // Every compound starts with performance and wear resistance at 1. These keys
                // become the rows of the parameters tab.
                var compounds = new List<string> { "Hard", "Soft", "Intermediate", "Wet" };
                App.memory.TyreProjects.AddWithAutoId(new TyreProject
                {
                    CompanyId = id,
                    Parameters = compounds.ToDictionary(item => item,
                        _ => new TyreParam
                        {
                            Performance = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel),
                            WearResistance = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel)
                        })
                });

                var edit = new TyreItemEdit.TyreItemEdit(root, element, new DisplayTyreCompany(id));
                edit.CancelClicked += CancelClicked;
                edit.SaveClicked += SaveClicked;
            };

            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement root, VisualElement element, VisualElement panel, string name = "")
        {
            // A blank search keeps every company. Otherwise names are matched as case-insensitive
            // substrings, so "ne" keeps a company named "New". Each index is the position in the
            // filtered list, not in memory.
            var items = App.memory.TyreCompanies
                .Where(item => string.IsNullOrWhiteSpace(name) || item.Name.ToLower().Contains(name.ToLower()))
                .Select((item, index) => new Tuple<int, DisplayTyreCompany>(index, new DisplayTyreCompany(item.Id)))
                .ToList();

            var mainScreenContentContainer = panel.Q<VisualElement>("main-screen-content-container");
            var container = panel.Q<VisualElement>("main-screen-content-scroll");
            // The list is rebuilt from scratch on every search or removal, which drops the old
            // items and their handlers.
            container.Clear();

            foreach (var (index, tyre) in items)
            {
                var item = new TyreItem(container, tyre, index);
                item.EditClicked += () =>
                {
                    CurrentMemory = App.memory.Clone();
                    // Clearing the outer element also removes this list panel, so the editor takes
                    // over the whole screen.
                    element.Clear();
                    
                    var edit = new TyreItemEdit.TyreItemEdit(root, element, tyre);
                    edit.CancelClicked += CancelClicked;
                    edit.SaveClicked += SaveClicked;
                };
                item.RemoveClicked += () =>
                {
                    var popup = new ActionPopupElement(mainScreenContentContainer)
                    {
                        Message = translate($"{Elements.RemoveTyre}").Format(new Dictionary<string, object>()
                        {
                            {"Name", tyre.Name}
                        }),
                        SaveButtonText = translate($"{Elements.SaveButton}"),
                        CancelButtonText = translate($"{Elements.CancelButton}")
                    };
                    popup.SaveClick += () =>
                    {
                        // The company, its projects, contracts naming it and its logo resources
                        // are all removed outside any snapshot, so Cancel cannot undo the removal.
                        App.memory.TyreCompanies.RemoveAll(item => item.Id == tyre.Id);
                        App.memory.TyreProjects.RemoveAll(item => item.CompanyId == tyre.Id);
                        App.memory.TyreContracts.RemoveAll(item => item.TyreId == tyre.Id);
                        App.runtime.Resources.TyreLogos.RemoveAll(item => item.ExternalId == tyre.Id);

                        // Rebuilding with the current search text keeps the same filter after a
                        // deletion.
                        Initialize(root, element, panel, SearchField.value);
                    };
                };
            }

            // Runs after the rebuild so the newly created items get translated text.
            panel.TranslateUIToolkitText();
        }

        private void CancelEvent()
        {
            // With no snapshot there is nothing to roll back, so App.memory stays as it is.
            if (CurrentMemory is null)
            {
                return;
            }

            // A clone of the snapshot is assigned rather than the snapshot itself, and the
            // snapshot is then cleared.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }

        private void SaveEvent()
        {
            // The edits already live in App.memory, so saving only discards the snapshot.
            CurrentMemory = null;
        }
    }
}
