/*
 * Assembles the staff editor as a tab container with one tab per TabTypes value, in the order
 * General, Skills, Contracts, plus bottom Save and Cancel buttons. Save validates every tab and
 * shows all errors. Only when no entry carries an error message does it call Save on each tab and
 * raise SaveClicked. Cancel just raises CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Scenes.Elements.Tab;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit {
    public class StaffItemEdit {
        private enum TabTypes { General, Skills, Contracts }

        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        /// <summary>
        /// Tab titles are looked up by enum name under the StaffEdit phrase group.
        /// </summary>
        readonly Func<string, string> translate = item => "StaffEdit".GetPhrase(item).LineBreaks();

        public StaffItemEdit(VisualElement root, VisualElement container, Models.Person.Staff.DisplayStaff staff) {
            var enumValues = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
            var tabContainer = new TabContainer(container);
            var tabs = new List<StaffItemBaseEdit>();
            foreach (var key in enumValues) {
                StaffItemBaseEdit tabContainerItem = key switch {
                    TabTypes.General => new StaffItemGeneralEdit(root, container, staff),
                    TabTypes.Skills => new StaffItemSkillsEdit(root, container, staff),
                    TabTypes.Contracts => new StaffItemContractsEdit(root, container, staff),
                    _ => throw new ArgumentOutOfRangeException()
                };

                tabs.Add(tabContainerItem);
                tabContainerItem.Panel.TranslateUIToolkitText();
                tabContainer.AddTab(translate($"{key}"), tabContainerItem.Panel);
            }

            var buttons = new TabBottomButtons(container);

            buttons.SaveClicked += () => {
                var fields = tabs.SelectMany(item => item.Validate()).ToList();

                // Every returned entry is passed to its field, including entries whose message is
                // blank.
                foreach (var (elementName, field, error) in fields) {
                    field.SetError(elementName, error);
                }

                // Any entry whose third item, the error text, is not blank stops the save before
                // any tab writes anything.
                if (!fields.All(item => string.IsNullOrWhiteSpace(item.Item3))) {
                    return;
                }

                foreach (var tabContainerItem in tabs) {
                    tabContainerItem.Save();
                }

                this.SaveClicked?.Invoke();
            };

            buttons.CancelClicked += () => {
                this.CancelClicked?.Invoke();
            };
        }
    }
}
