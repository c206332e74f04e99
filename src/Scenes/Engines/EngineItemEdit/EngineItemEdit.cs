/*
 * Builds the tabbed engine editor: one tab per TabTypes value is created, translated and added to
 * a TabContainer, and a shared save/cancel bar drives all of them. On save, every tab validates
 * first and each result is pushed to its element; only when no message is set are all tabs saved
 * and SaveClicked raised. Cancel just forwards to CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Suppliers.Engine;
using Scenes.Elements;
using Scenes.Elements.Tab;
using UnityEngine.UIElements;

namespace Scenes.Engines.EngineItemEdit
{
    public class EngineItemEdit
    {
        private enum TabTypes
        {
            General,
            Parameters
        }

        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        private readonly Func<String, String> translate = item => LangHelper.GetPhrase("EngineEdit", item).LineBreaks(); 

        public EngineItemEdit(VisualElement root, VisualElement container, DisplayEngineCompany engine)
        {
            // Adding a TabTypes member needs a matching arm in the switch below, or the default
            // arm throws.
            var tabTypes = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
            var tabsContainer = new TabContainer(container);
            var tabs = new List<EngineItemBaseEdit>();
            foreach (var tabType in tabTypes)
            {
                var tab = tabType switch
                {
                    TabTypes.General => (EngineItemBaseEdit)new EngineItemGeneralEdit(root, container, engine),
                    TabTypes.Parameters => new EngineItemParametersEdit(root, container, engine),
                    _ => throw new ArgumentOutOfRangeException()
                };
                tabs.Add(tab);
                tab.Panel.TranslateUIToolkitText();
                tabsContainer.AddTab(translate($"{tabType}"), tab.Panel);
            }
            var tabButtons = new TabBottomButtons(container);
            tabButtons.SaveClicked += () =>
            {
                var validates = tabs.SelectMany(item => item.Validate()).ToList();
                foreach (var (input, element, message) in validates)
                {
                    element.SetError(input, message);
                }
                // Entries with a null or blank message also reach SetError above; one real message
                // blocks every tab from saving, not just its own.
                if(!validates.All(item => String.IsNullOrWhiteSpace(item.Item3))) return;
                // Tabs are saved in enum order, General then Parameters.
                foreach (var tab in tabs)
                {
                    tab.Save();
                }
                SaveClicked?.Invoke();
            };
            tabButtons.CancelClicked += () =>
            {
                CancelClicked?.Invoke();
            };
        }
    }
}
