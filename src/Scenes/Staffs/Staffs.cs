/*
 * Shows the staff list screen and starts adding, editing and removing staff. A virtualized
 * ListView draws rows from StaffItems, a filtered view of App.memory.Staffs that is recomputed
 * each time Initialize runs. MakeItem and BindItem pair each row element with its StaffItem
 * through the element name. Before an editor opens, App.memory is cloned into the shared
 * CurrentMemory. The editor's Cancel restores memory from that snapshot, and Save drops the
 * snapshot, so edits are kept only when saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Person.Staff;
using Newtonsoft.Json;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs {
    public class Staffs {
        private VisualTreeAsset _templatePrefab;
        private static string Template => @"Staff/staff-list";

        private VisualTreeAsset TemplatePrefab {
            get { return _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        /// <summary>
        /// Backed by a static on LeftMenu.LeftMenu, so the snapshot is shared beyond this instance.
        /// A null value means there is nothing to restore.
        /// </summary>
        private static Memory CurrentMemory {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }

        private VisualElement Root { get; set; }

        private VisualElement Element { get; set; }

        private VisualElement Panel { get; set; }

        private ListView Container { get; set; }

        /// <summary>
        /// Rebuilt on every read. A blank search shows everyone; otherwise names are matched
        /// case-insensitively by substring. The tuple index is the position within the filtered
        /// result, not within App.memory.Staffs.
        /// </summary>
        private List<Tuple<int, DisplayStaff>> StaffItems =>
            App.memory.Staffs.Where(item => {
                // SearchField is still null during the constructor's first Initialize call, so
                // that first fill shows all staff.
                var find = SearchField?.value ?? "";
                return string.IsNullOrWhiteSpace(find)
                       || item.Name.ToLower().Contains(find.ToLower());
            }).Select((item, index) => new Tuple<int, DisplayStaff>(index, new DisplayStaff(item.Id))).ToList();

        private BetterTextField SearchField { get; set; }
        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }
        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        private enum Elements {
            SearchPlaceholder,
            RemoveStaff,
            SaveButton,
            CancelButton
        }

        readonly Func<string, string> _translate = item => "Staff".GetPhrase(item).LineBreaks();

        /// <summary>
        /// Maps each row's Uuid to its StaffItem so that BindItem can recover the object from a
        /// recycled element.
        /// </summary>
        private Dictionary<string, StaffItem> StaffElements { get; set; } = new Dictionary<string, StaffItem>();

        
        public Staffs(VisualElement root, VisualElement element) {
            
            Root = root;
            Element = element;

            // These handlers stay subscribed, and the delegates are later added to each editor's
            // events, so the editor's buttons reach CancelEvent and SaveEvent.
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;

            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            Panel = panel;

            Container = panel.Q<ListView>("main-screen-content-scroll");
            var heading = panel.Q<VisualElement>("main-screen-content-heading");
            heading.Q<Label>("line-staff-list-content-heading-text-1").text = _translate("Name");
            heading.Q<Label>("line-staff-list-content-heading-text-2").text = _translate("Team");
            heading.Q<Label>("line-staff-list-content-heading-text-3").text = _translate("Age");
            heading.Q<Label>("line-staff-list-content-heading-text-4").text = _translate("Role");
            heading.Q<Label>("line-staff-list-content-heading-text-5").text = _translate("Nation");
            heading.Q<Label>("line-staff-list-content-heading-text-6").text = _translate("Level");
            heading.Q<Label>("line-staff-list-content-heading-text-7").text = _translate("Leadership");
            
            Initialize(panel);
            
            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = _translate($"{Elements.SearchPlaceholder}");

            SearchButton = panel.Q<Button>("SearchButton");
            // The filter is applied only here, by re-reading StaffItems; typing in the field does
            // not refresh the list on its own.
            SearchButton.clicked += () => {
                this.Initialize(panel);
            };

            Container.fixedItemHeight = 48;
            Container.selectionType = SelectionType.None;
            Container.makeItem = MakeItem;
            Container.bindItem = BindItem;
            Container.unbindItem = UnbindItem;

            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () => {
                // The snapshot is taken before the new staff member is added, so cancelling the
                // editor also discards that staff member and their skills.
                CurrentMemory = App.memory.Clone();
                element.Clear();
                var date = App.memory.Date;
                var nations = App.memory.Nations;
                var nation = nations[App.runtime.Rnd.Next(0, nations.Count)];
                // The nation is picked at random. Birthday is January 1 of the current year plus 7
                // days per elapsed week, so in week 3 it falls 14 days after January 1.
                var staffId = App.memory.Staffs.AddWithAutoId(new Models.Person.Staff.Staff {
                    Name = "New"
                    , Birthday = new DateTime(date.Year, 1, 1).AddDays(7 * (date.Week - 1))
                    , NationId = nation.Id
                    , SetFaceID = new GeneratorOfFace.Faces().GetRandFace(nation.Name, GeneratorOfFace.Professions.Designer, 1)
                    , RoleId = 1
                });
                // Each skill of type Staff gets an entry for the new staff member, built with
                // ParameterValue(1, MaxLevel, MinLevel).
                foreach (var skill in App.memory.Skills.Where(item => item.SkillType == "Staff")) {
                    App.memory.StaffSkills.AddWithAutoId(new StaffSkill {
                        StaffId = staffId
                        , SkillId = skill.Id
                        , Value = new ParameterValue(1, App.runtime.MaxLevel, App.runtime.MinLevel)
                    });
                }

                var staffItemEdit = new StaffItemEdit.StaffItemEdit(root, element, new DisplayStaff(staffId));
                staffItemEdit.CancelClicked += CancelClicked;
                staffItemEdit.SaveClicked += SaveClicked;
            };

            panel.TranslateUIToolkitText();
        }

        private void Initialize(VisualElement panel) {
            Container.itemsSource = StaffItems;
            Container.RefreshItems();

            panel.TranslateUIToolkitText();
        }

        private VisualElement MakeItem() {
            var item = new StaffItem();
            StaffElements.Add(item.Uuid, item);
            return item.Panel;
        }

        void BindItem(VisualElement element, int index) {
            // MakeItem's StaffItem set element.name to its Uuid, which is what lets this lookup
            // find the object.
            var elementItem = StaffElements[element.name];
            var (_, staff) = (Tuple<int, DisplayStaff>)Container.itemsSource[index];
            
            elementItem.Initialize(staff, index);
            // Assigned rather than added, so a recycled row's buttons act on the staff member
            // currently bound to it.
            elementItem.EditClicked = () => {
                CurrentMemory = App.memory.Clone();
                Element.Clear();
                var staffItemEdit = new StaffItemEdit.StaffItemEdit(Root, Element, staff);
                staffItemEdit.CancelClicked += CancelClicked;
                staffItemEdit.SaveClicked += SaveClicked;
            };
            elementItem.RemoveClicked = () => {
                var popup = new ActionPopupElement(Panel.Q<VisualElement>("main-screen-content-container")) {
                    Message = _translate($"{Elements.RemoveStaff}").Format(new Dictionary<string, object> {
                        {"Name", staff.Name}
                    }),
                    SaveButtonText = _translate($"{Elements.SaveButton}"),
                    CancelButtonText = _translate($"{Elements.CancelButton}")
                };
                // Confirming removes the staff member together with their contracts, skills and
                // avatars. It then re-runs Initialize, which keeps the current search filter.
                popup.SaveClick += () => {
                    App.memory.Staffs.RemoveAll(it => it.Id == staff.Id);
                    App.memory.StaffContracts.RemoveAll(it => it.StaffId == staff.Id);
                    App.memory.StaffSkills.RemoveAll(it => it.StaffId == staff.Id);
                    App.runtime.Resources.StaffsAvatars.RemoveAll(it => it.ExternalId == staff.Id);
                    Initialize(Panel);
                };
            };
        }

        private void UnbindItem(VisualElement element, int index) {
            // Runs on every unbind and asks Unity to release unused assets.
            Resources.UnloadUnusedAssets();
        }

        private void CancelEvent() {
            // Without a snapshot there is nothing to restore. Otherwise memory is replaced by a
            // fresh clone of the snapshot, and the snapshot is cleared.
            if (CurrentMemory == null) return;
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }

        private void SaveEvent() {
            CurrentMemory = null;
        }
    }
}
