/*
 * Shows hydraulics, suspension, gearbox and brakes companies in one list, with name search,
 * adding, editing and removal. Before opening an editor it stores a clone of App.memory in
 * LeftMenu.CurrentMemory. The editor's Cancel restores App.memory from that snapshot, and its Save
 * simply drops the snapshot. Initialize rebuilds the list from App.memory and runs again after a
 * search or a removal. Removal changes App.memory directly once the popup is confirmed, without
 * taking a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Brakes;
using Scenes.Elements;
using Scenes.LeftMenu;
using Scenes.Suppliers.SupplierItemEdit;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Suppliers
{
    public class Suppliers
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => @"Suppliers/suppliers-list";

        /// <summary>
        /// Loaded on first access and then cached in templatePrefab.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// This is the same static value LeftMenu holds, so the snapshot is not owned by this
        /// instance.
        /// </summary>
        private static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }

        /// <summary>
        /// Names used as phrase keys in the Supplier phrase group.
        /// </summary>
        private enum Elements
        {
            SearchPlaceholder,
            RemoveSupplier,
            SaveButton,
            CancelButton,
        }

        private BetterTextField SearchField { get; set; }

        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }

        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        private readonly Func<string, string> translate = item =>
            LangHelper.GetPhrase("Supplier", item).LineBreaks();

        public Suppliers(VisualElement root, VisualElement element)
        {
            // CancelEvent and SaveEvent are added first, so they run before any handler added
            // later. An editor subscribes the delegate value current when it opens, so handlers
            // added to these properties after that are not called by that editor.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);

            // Runs before the search field is looked up and uses the default empty name, so every
            // supplier is listed.
            Initialize(root, element, panel);

            SearchField = panel.Q<BetterTextField>(nameof(SearchField));
            SearchField.value = string.Empty;
            SearchField.Placeholder = translate($"{Elements.SearchPlaceholder}");
            
            SearchButton = panel.Q<Button>(nameof(SearchButton));
            // Filtering happens only on button click; the field text is passed to Initialize
            // unchanged.
            SearchButton.clicked += () => Initialize(root, element, panel, SearchField.value);

            AddButton = panel.Q<Button>(nameof(AddButton));
            AddButton.clicked += () =>
            {
                // The snapshot is taken before the new company exists, so Cancel in the editor
                // rolls back the addition too.
                CurrentMemory = App.memory.Clone();
                element.Clear();
                // New suppliers are always brakes companies with these fixed defaults; the
                // returned id links the project and the display object.
                var id = App.memory.BrakesCompanies.AddWithAutoId(new BrakesCompany{Name = "New", Finance = 1, Reputation = 1});
                App.memory.BrakesProjects.AddWithAutoId(new BrakesProject
                {
                    CompanyId = id,
                    Quality = (int)new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel),
                    Reliability = (int)new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel)
                });
                // element.Clear() above removed the list, so the editor takes over the same
                // container.
                var edit = new SupplierItemEdit.SupplierItemEdit(root, element,
                    new DisplayBrakesCompany(id), SupplierType.Brakes);
                edit.CancelClicked += CancelClicked;
                edit.SaveClicked += SaveClicked;
            };

            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement root, VisualElement element, VisualElement panel, string name = "")
        {
            // Display objects are built from ids only, and these lists are rebuilt on every call,
            // so changes to App.memory appear after the next Initialize.
            var items = new Dictionary<SupplierType, List<IDisplaySupplier>>
            {
                {
                    SupplierType.Hydraulics,
                    new List<IDisplaySupplier>(
                        App.memory.HydraulicsCompanies.Select(item => new Models.Suppliers.Hydraulics.DisplayHydraulicsCompany(item.Id))) 
                },
                {
                    SupplierType.Suspension,
                    new List<IDisplaySupplier>(
                        App.memory.SuspensionCompanies.Select(item => new Models.Suppliers.Suspension.DisplaySuspensionCompany(item.Id)))
                },
                {
                    SupplierType.Gearbox,
                    new List<IDisplaySupplier>(
                        App.memory.GearboxCompanies.Select(item => new Models.Suppliers.Gearbox.DisplayGearboxCompany(item.Id)))
                },
                {
                    SupplierType.Brakes,
                    new List<IDisplaySupplier>(
                        App.memory.BrakesCompanies.Select(item => new Models.Suppliers.Brakes.DisplayBrakesCompany(item.Id)))
                }
            };

            
            var mainScreenContentContainer = panel.Q<VisualElement>("main-screen-content-container");
            
            var container = panel.Q<VisualElement>("main-screen-content-scroll");
            // Clearing first keeps a rerun from duplicating rows.
            container.Clear();
            // The index numbers every listed row once and continues across types instead of
            // restarting per type, so three matches in total get 0, 1 and 2.
            var idx = -1;
            foreach (var (type, value) in items)
            {
                // A blank or whitespace name keeps everything; otherwise it is a case-insensitive
                // substring match on Name, e.g. "ox" matches "Fox Parts".
                foreach (var supplier in value.Where(item => string.IsNullOrWhiteSpace(name) || item.Name.ToLower().Contains(name.ToLower())))
                {
                    var item = new SupplierItem(container, supplier, type, ++idx);
                    item.EditClicked += () =>
                    {
                        // Each edit takes a fresh snapshot, replacing any earlier one.
                        CurrentMemory = App.memory.Clone();
                        element.Clear();
                        var edit = new SupplierItemEdit.SupplierItemEdit(root, element, supplier, type);
                        edit.CancelClicked += CancelClicked;
                        edit.SaveClicked += SaveClicked;
                    };
                    item.RemoveClicked += () =>
                    {
                        // The message is the RemoveSupplier phrase with the supplier's name filled
                        // in under the key Name.
                        var popup =
                            new ActionPopupElement(mainScreenContentContainer)
                            {
                                Message = translate($"{Elements.RemoveSupplier}")
                                    .Format(new Dictionary<string, object> { { nameof(supplier.Name), supplier.Name } }),
                                SaveButtonText = translate($"{Elements.SaveButton}"),
                                CancelButtonText = translate($"{Elements.CancelButton}")
                            };
                        popup.SaveClick += () =>
                        {
                            // Deleting a supplier removes its company, its projects by CompanyId,
                            // contracts whose ComponentId equals the supplier id, and runtime
                            // logos by ExternalId, all for the matching type's collections.
                            switch (type)
                            {
                                case SupplierType.Hydraulics:
                                    App.memory.HydraulicsCompanies.RemoveAll(item =>
                                        item.Id == supplier.Id);
                                    App.memory.HydraulicsProjects.RemoveAll(item =>
                                        item.CompanyId == supplier.Id);
                                    App.memory.HydraulicsContracts.RemoveAll(item =>
                                        item.ComponentId == supplier.Id);
                                    App.runtime.Resources.HydraulicsLogos.RemoveAll(item =>
                                        item.ExternalId == supplier.Id);
                                    break;

                                case SupplierType.Suspension:
                                    App.memory.SuspensionCompanies.RemoveAll(item =>
                                        item.Id == supplier.Id);
                                    App.memory.SuspensionProjects.RemoveAll(item =>
                                        item.CompanyId == supplier.Id);
                                    App.memory.SuspensionContracts.RemoveAll(item =>
                                        item.ComponentId == supplier.Id);
                                    App.runtime.Resources.SuspensionsLogos.RemoveAll(item =>
                                        item.ExternalId == supplier.Id);
                                    break;

                                case SupplierType.Gearbox:
                                    App.memory.GearboxCompanies.RemoveAll(item =>
                                        item.Id == supplier.Id);
                                    App.memory.GearboxProjects.RemoveAll(item =>
                                        item.CompanyId == supplier.Id);
                                    App.memory.GearboxContracts.RemoveAll(item =>
                                        item.ComponentId == supplier.Id);
                                    App.runtime.Resources.GearboxesLogos.RemoveAll(item =>
                                        item.ExternalId == supplier.Id);
                                    break;

                                case SupplierType.Brakes:
                                    App.memory.BrakesCompanies.RemoveAll(item =>
                                        item.Id == supplier.Id);
                                    App.memory.BrakesProjects.RemoveAll(item =>
                                        item.CompanyId == supplier.Id);
                                    App.memory.BrakesContracts.RemoveAll(item =>
                                        item.ComponentId == supplier.Id);
                                    App.runtime.Resources.BrakesLogos.RemoveAll(item =>
                                        item.ExternalId == supplier.Id);
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException();
                            }

                            // Rebuilds with the current search text, so the removed row disappears
                            // and the filter is kept.
                            Initialize(root, element, panel, SearchField.value);
                        };
                    };
                }
            }

            panel.TranslateUIToolkitText();
        }

        private void CancelEvent()
        {
            // With no snapshot stored, e.g. on a second cancel, nothing is restored.
            if (CurrentMemory == null) return;
            
            // App.memory is taken from CurrentMemory.Clone(), and the snapshot is then cleared, so
            // a later Cancel does nothing until another edit or add stores a new one.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }
 
        /// <summary>
        /// Saving keeps the edited App.memory and only drops the snapshot.
        /// </summary>
        private void SaveEvent() => CurrentMemory = null;
    }
}
