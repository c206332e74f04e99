/*
 * Builds one row of the staff list from a UI template. The constructor clones the template, names
 * the panel after a lazily created GUID, and routes the row's two buttons to replaceable actions.
 * Initialize then fills the labels from a DisplayStaff, and it can run again when the row is
 * reused for someone else.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Person.Staff;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace Scenes.Staffs {
    public class StaffItem {
        private VisualTreeAsset _templatePrefab;
        private string _uuid;
        private static string Template => @"Staff/line-staff-list";

        private VisualTreeAsset TemplatePrefab {
            get { return _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        /// <summary>
        /// The GUID is generated once, on first read. The constructor copies it into Panel.name,
        /// and the list screen uses that name as the key to find this object from its row element.
        /// </summary>
        public string Uuid => _uuid ?? (_uuid = Guid.NewGuid().ToString());
        public VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public StaffItem() {
            Panel = TemplatePrefab.CloneTree();
            Panel.name = Uuid;

            var editButton = Panel.Q<Button>("EditButton");
            // The handlers read the action at click time. Assigning a new EditClicked or
            // RemoveClicked on rebind redirects the buttons without stacking handlers.
            editButton.clicked += () => {
                EditClicked?.Invoke();
            };

            var removeButton = Panel.Q<Button>("cancel-button");
            removeButton.clicked += () => {
                RemoveClicked?.Invoke();
            };
        }

        public void Initialize(DisplayStaff staff, int index) {
            Panel.Q<Label>("line-staff-list-value-1").text = staff.Name;
            Panel.Q<Label>("line-staff-list-value-2").text = staff.StaffContract?.Team?.Name ?? "";
            Panel.Q<Label>("line-staff-list-value-3").text = $"{staff.Age}";
            Panel.Q<Label>("line-staff-list-value-4").text = staff.StaffRole.Name ?? "";
            Panel.Q<Image>("line-staff-list-flag-icon").image = staff.Nation?.Flag != null ? staff.Nation.Flag.texture : new Texture2D(32, 48).Transparent();
            // Hidden skills are skipped, and the rest go in order into the labels numbered from 5
            // upward. With two visible skills, the values land in line-staff-list-value-5 and
            // line-staff-list-value-6.
            var skills = staff.StaffSkills.Where(item => !item.Value.Skill.Hidden).ToList();
            foreach (var (key, field) in Enumerable.Range(5, skills.Count).Select((item, key) => new Tuple<int, Label>(key, Panel.Q<Label>($"line-staff-list-value-{item}"))).ToList()) {
                field.text = $"{skills[key].Value.Value}";
            }

            // Odd row indexes get the dark background, which gives alternating stripes.
            Panel.EnableInClassList("bg-color-dark", index % 2 != 0);
            LangHelper.TranslateUIToolkitText(Panel);
        }
    }
}
