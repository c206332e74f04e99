/*
 * Builds the driver editor as five tabs in TabTypes order. Each tab is a DriverItemBaseEdit whose
 * panel is translated and added under a localised title. Save first gathers every tab's Validate
 * results and marks the fields. Only when no error text remains are all tabs saved, in tab order,
 * and SaveClicked raised. Cancel is passed straight through to CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models;
using Models.Person.Driver;
using Scenes.Elements;
using Scenes.Elements.Tab;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    /// <inheritdoc />
    public class DriverItemEdit
    {
        private enum TabTypes
        {
            General,
            Skills,
            Contracts,
            Statistics,
            ExternalStatistics
        }

        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }
        
        /// <summary>
        /// Looks phrases up in the DriverEdit section, so tab titles are keyed by the enum names.
        /// </summary>
        private readonly Func<string, string> translate =  item => Helpers.LangHelper.GetPhrase("DriverEdit", item).LineBreaks();


        /// <inheritdoc />
        public DriverItemEdit(VisualElement root, VisualElement container, DisplayDriver driver)
        {
            // Enum declaration order is the order in which tabs are added.
            var tabTypes = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();

            var tabContainer = new TabContainer(container);
            var tabs = new List<DriverItemBaseEdit>();
            
            // ReSharper disable once InconsistentNaming
            foreach (var tabType in tabTypes)
            {
                // The default arm is reached only by a value outside TabTypes.
                DriverItemBaseEdit tab = tabType switch
                {
                    TabTypes.General => new DriverItemGeneralEdit(root, container, driver),
                    TabTypes.Skills => new DriverItemSkillsEdit(root, container, driver),
                    TabTypes.Contracts => new DriverItemContractsEdit(root, container, driver),
                    TabTypes.Statistics => new DriverItemStatsEdit(root, container, driver),
                    TabTypes.ExternalStatistics => new DriverItemExternalStatsEdit(root, container, driver),
                    _ => throw new ArgumentOutOfRangeException()
                };
                tabs.Add(tab);
                tab.Panel.TranslateUIToolkitText();
                tabContainer.AddTab(translate($"{tabType}"), tab.Panel);
            }

            var bottomButtons = new TabBottomButtons(container);
            bottomButtons.SaveClicked += () =>
            {
                var validator = tabs.SelectMany(item => item.Validate()).ToList();

                // Every reported field gets SetError with its message, blank messages included.
                foreach (var (elementName, element, error) in validator)
                    element.SetError(elementName, error);

                // A single non-blank message stops the save; an empty result list passes.
                if (!validator.All(item => string.IsNullOrWhiteSpace(item.Item3))) return;

                foreach (var tab in tabs) tab.Save();
                SaveClicked?.Invoke();
            };
            bottomButtons.CancelClicked += () => CancelClicked?.Invoke();
        }
    }
}
