/*
 * Lists drivers from App.memory in a ListView, filtered by a name search, and opens the tabbed
 * editor for a new or existing driver. Before each edit the whole memory is cloned into
 * CurrentMemory. CancelEvent restores App.memory from that snapshot and SaveEvent drops it, so
 * edits are written live and undone on cancel. List rows are reused DriverItem objects created in
 * MakeItem, recorded by Uuid and filled in BindItem from the tuples in itemsSource. Removing a
 * driver deletes it with its dependent records and rebuilds the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Elements;
using Scenes.Drivers.DriverItemEdit;
using UnityEngine;
using UnityEngine.UIElements;
using Helpers;
using Models;
using ExtUI;
using Models.Person.Driver;

namespace Scenes.Drivers
{
    public class Drivers
    {
        private static string Template => "Drivers/drivers-list";

        private VisualTreeAsset _templatePrefab;
        private VisualTreeAsset TemplatePrefab => _templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        
        /// <summary>
        /// The pre-edit snapshot is kept on LeftMenu rather than on this instance; null means no
        /// edit is in progress.
        /// </summary>
        private static Memory CurrentMemory { get => LeftMenu.LeftMenu.CurrentMemory; set => LeftMenu.LeftMenu.CurrentMemory = value; }

        private VisualElement Root { get; }
        private VisualElement Element { get; }
        private VisualElement Panel { get; }
        private ListView Container { get; }
        /// <summary>
        /// Rebuilt on every read, so each Initialize call reapplies the current search text. The
        /// match is a case-insensitive substring of the name. The tuple index is the position in
        /// the filtered list, not in App.memory.Drivers.
        /// </summary>
        private List<Tuple<int, DisplayDriver>> DriversItems =>
            App.memory.Drivers.Where( item =>
                {
                    // SearchField is still null during the first Initialize in the constructor, so
                    // the filter falls back to empty and all drivers are listed.
                    var filter = SearchField?.value ?? "";
                    return string.IsNullOrWhiteSpace(filter)  || item.Name.ToLower().Contains(filter.ToLower());
                }
            ).Select((item, index) => new Tuple<int, DisplayDriver>(index, new DisplayDriver(item.Id))).ToList();

        /// <summary>
        /// Keyed by DriverItem.Uuid. BindItem looks rows up by element.name, so each row panel's
        /// name has to equal that Uuid.
        /// </summary>
        private Dictionary<string, DriverItem> DriverElements { get; } = new Dictionary<string, DriverItem>();

        private BetterTextField SearchField { get; set; }
        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }

        public Action CancelClicked { get; set; }
        
        public Action SaveClicked { get; set; }

        public Drivers(VisualElement root, VisualElement element)
        {
            Root = root;
            
            Element = element;
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            
            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            Panel = panel;
            
            Container = panel.Q<ListView>("main-screen-content-scroll");
            
            var heading = panel.Q<VisualElement>("main-screen-content-heading");
            var skills = App.memory.Skills.Where(item => item.SkillType == "Driver" && !item.Hidden).OrderBy(item => item.Id)
                .ToList();
            heading.Q<Label>("line-drivers-list-content-heading-text-1").text = _translate("Name");
            heading.Q<Label>("line-drivers-list-content-heading-text-2").text = _translate("Team");
            heading.Q<Label>("line-drivers-list-content-heading-text-3").text = _translate("Age");
            heading.Q<Label>("line-drivers-list-content-heading-text__nat").text = _translate("Nation");
            // Skill heading labels are numbered from 4, after the fixed columns. Range gives the
            // label suffix and the Select index picks the skill: with three visible skills, labels
            // 4, 5 and 6 show skills 0, 1 and 2 in Id order.
            foreach (var (key, label) in Enumerable.Range(4, skills.Count).Select((item, key) => new Tuple<int, Label>(key, heading.Q<Label>($"line-drivers-list-content-heading-text-{item}"))).ToList())
            {
                var skill = skills[key];
                label.text = _translate(skill.LangCode);
            }
            
            Initialize(panel);
            
            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = _translate($"{Elements.SearchPlaceholder}");

            SearchButton = panel.Q<Button>("SearchButton");
            SearchButton.clicked += () =>
                Initialize(panel);
            
            // Rows are a fixed 48 units high and cannot be selected; the view reuses panels from
            // MakeItem and fills them through BindItem.
            Container.fixedItemHeight = 48;
            Container.selectionType = SelectionType.None;
            Container.makeItem = MakeItem;
            Container.bindItem = BindItem;
            Container.unbindItem = UnbindItem;
            
            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () =>
            {
                // The snapshot is taken before the new driver is added, so cancelling removes it
                // and its skills again. Clearing the element swaps the list for the editor.
                CurrentMemory = App.memory.Clone();
                element.Clear();
                
                var date = App.memory.Date;
                
                var nations = App.memory.Nations;
                // The upper bound of Next is exclusive, so any index in the list can be picked; at
                // least one nation must exist.
                var randomNation = nations[App.runtime.Rnd.Next(0, nations.Count)];
                
                // Birthday is 1 January of the current year plus seven days per elapsed week; for
                // example, week 3 gives 15 January.
                var newDriverId = App.memory.Drivers.AddWithAutoId(new Driver
                {
                    Name = "New",
                    Birthday = new DateTime(date.Year, 01, 01).AddDays(7 * (date.Week - 1)),
                    Gender = Gender.Male,
                    NationId = randomNation.Id,
                    SetFaceID = new GeneratorOfFace.Faces().GetRandFace(randomNation.Name, GeneratorOfFace.Professions.Driver, 1)
                });
                
                // Every driver skill gets a value row, hidden ones included, unlike the heading
                // columns.
                foreach (var skill in App.memory.Skills.Where(item => item.SkillType == "Driver"))
                    App.memory.DriverSkills.AddWithAutoId(new DriverSkill
                    {
                        DriverId = newDriverId,
                        SkillId = skill.Id,
                        Value = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel)
                    });

                var driverItemEdit = new DriverItemEdit.DriverItemEdit(root, element, new DisplayDriver(newDriverId));
                // This adds the delegate's current invocation list, which holds CancelEvent or
                // SaveEvent from the constructor; handlers attached to these properties later are
                // not carried over.
                driverItemEdit.CancelClicked += CancelClicked;
                driverItemEdit.SaveClicked += SaveClicked;
            };
            
            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement panel)
        {
            Container.itemsSource = DriversItems;
            Container.RefreshItems();
            panel.TranslateUIToolkitText();
        }

        private VisualElement MakeItem()
        {
            var driverItem = new DriverItem();
            DriverElements.Add(driverItem.Uuid, driverItem);
            return driverItem.Panel;
        }

        private void BindItem(VisualElement element, int index)
        {
            var driverItem = DriverElements[element.name];
            var (_, driver) = (Tuple<int, DisplayDriver>)Container.itemsSource[index];
            driverItem.Initialize(driver, index);
            // Assigned rather than added, so a reused row drops the handler of the driver it
            // showed before.
            driverItem.EditClicked = () =>
            {
                CurrentMemory = App.memory.Clone();
                Element.Clear();
                var driverItemEdit = new DriverItemEdit.DriverItemEdit(Root, Element, driver);
                driverItemEdit.CancelClicked += CancelClicked;
                driverItemEdit.SaveClicked += SaveClicked;
            };
            driverItem.RemoveClicked = () =>
            {
                var popup = new ActionPopupElement(Panel.Q<VisualElement>("main-screen-content-container"))
                {
                    Message = _translate($"{Elements.RemoveDriver}").Format(new Dictionary<string, object>() { {
                        "Name", driver.Name
                    } }), 
                    SaveButtonText = _translate($"{Elements.SaveButton}"),
                    CancelButtonText = _translate($"{Elements.CancelButton}")
                    
                };
                popup.SaveClick += () =>
                {
                    // Deletes the driver, every record keyed by its Id, and its avatar. No
                    // snapshot is taken first, so CancelEvent cannot restore it.
                    App.memory.Drivers.RemoveAll(it => it.Id == driver.Id);
                    App.memory.DriverContracts.RemoveAll(it => it.DriverId == driver.Id);
                    App.memory.DriverSkills.RemoveAll(it => it.DriverId == driver.Id);
                    App.memory.DriverStats.RemoveAll(it => it.DriverId == driver.Id);
                    App.memory.DriverChampionships.RemoveAll(it => it.DriverId == driver.Id);
                    App.memory.ExternalDriverStats.RemoveAll(it => it.DriverId == driver.Id);
                    App.runtime.Resources.DriversAvatars.RemoveAll(it => it.ExternalId == driver.Id);
                    
                    // Reassigns the filtered source and refreshes the view, so the removed row
                    // disappears.
                    Initialize(Panel);
                };
            };
        }

        private void UnbindItem(VisualElement element, int index)
        {
            // Unbinding only triggers Unity's unload of unreferenced assets; the DriverItem stays
            // in DriverElements for reuse.
            Resources.UnloadUnusedAssets();
        }

        private void CancelEvent()
        {
            // With no snapshot there is nothing to roll back.
            if (CurrentMemory == null) return;
            // Restores a clone rather than the snapshot itself, then clears the snapshot so a
            // repeated cancel does nothing.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }

        private void SaveEvent()
        {
            // On save the live App.memory is kept and the snapshot discarded.
            CurrentMemory = null; 
        }

        private readonly Func<string, string> _translate = item => Helpers.LangHelper.GetPhrase("Driver", item).LineBreaks();
        
        private enum Elements
        {
            SearchPlaceholder,
            RemoveDriver,
            SaveButton,
            CancelButton
        }
    }
}
