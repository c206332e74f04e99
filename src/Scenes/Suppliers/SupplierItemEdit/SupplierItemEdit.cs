/*
 * Builds a tabbed supplier editor with a General and a Parameters tab, each a SupplierItemBaseEdit
 * whose panel is translated and added to a TabContainer, plus bottom Save and Cancel buttons. Save
 * first validates every tab and passes each result to its element. Only when no message has text
 * does it call Save on every tab and then raise SaveClicked. Cancel just raises CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Scenes.Elements.Tab;
using UnityEngine.UIElements;

namespace Scenes.Suppliers.SupplierItemEdit
{
    public class SupplierItemEdit
    {
        private enum TabTypes
        {
            General, 
            Parameters
        }

        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        private readonly Func<string, string> translate = item =>
            LangHelper.GetPhrase("SupplierEdit", item).LineBreaks();

        public SupplierItemEdit(VisualElement root, VisualElement container, IDisplaySupplier supplier, SupplierType type)
        {
            // Enum declaration order decides tab order, so General is added first.
            var tabTypes = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();

            var tabContainer = new TabContainer(container);

            var tabs = new List<SupplierItemBaseEdit>();

            foreach (var tabType in tabTypes)
            {
                SupplierItemBaseEdit tab = tabType switch
                {
                    TabTypes.General => new SupplierItemGeneralEdit(root, container, supplier, type),
                    TabTypes.Parameters => new SupplierItemParametersEdit(root, container, supplier),
                    _ => throw new ArgumentOutOfRangeException()
                };
                tabs.Add(tab);
                tab.Panel.TranslateUIToolkitText();
                // The tab title is the enum name looked up in the SupplierEdit phrase group.
                tabContainer.AddTab(translate($"{tabType}"), tab.Panel);
            }

            var tabBottomButtons = new TabBottomButtons(container);
            tabBottomButtons.SaveClicked += () =>
            {
                var validationResults = tabs.SelectMany(item => item.Validate()).ToList();
                foreach (var item in validationResults)
                {
                    var (key, element, errorMessage) = item;
                    // SetError runs for every result, including ones whose message is blank.
                    element.SetError(key, errorMessage);
                }

                // Any result with visible text aborts the whole save: one error among five results
                // means no tab's Save is called.
                if (!validationResults.All(item => string.IsNullOrWhiteSpace(item.Item3))) return;
                
                foreach (var tab in tabs)
                {
                    tab.Save();
                }
                SaveClicked?.Invoke();
            };
            tabBottomButtons.CancelClicked += () => CancelClicked?.Invoke();
        }
    }
}
