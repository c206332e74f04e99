/*
 * Builds the contracts tab of the driver editor. It lists the driver's contracts from App.memory
 * and shows one year indicator per contract year, starting at the reference year. Adding a
 * contract runs two popups in turn: first the team, then the contract details. Removing works on a
 * single row. Both paths write to App.memory at once and then refresh the indicators, so Save has
 * nothing left to do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Person.Driver;
using Models.Team;
using Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent;
using Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent.Popups;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    /// <inheritdoc />
    public class DriverItemContractsEdit : DriverItemBaseEdit
    {
        private static string Template => "Drivers/tab-driver-contract";

        private VisualTreeAsset templatePrefab;
        /// <summary>
        /// Loaded from Resources on first use and cached in the field.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        /// <summary>
        /// Contract rules for drivers; their Duration term sets how many year indicators are built.
        /// </summary>
        private static ConditionValues ContractCondition => Memory.Conditions["Contract"]["Driver"];

        private DisplayDriver Driver { get; set; }

        private List<DriverItemContractYearElement> Indicators { get; set; }
        
        private Button AddButton { get; set; }

        public DriverItemContractsEdit(VisualElement root, VisualElement container, DisplayDriver driver)
        {
            Driver = driver;
            
            Panel = TemplatePrefab.CloneTree();
            
            
            var contractContent = Panel.Q<VisualElement>("tab-driver-contract__lines");
            // The lines are built before Indicators is assigned, but their remove handlers only
            // run on a later click, by which time the list exists.
            UpdateDriverContracts(root, contractContent);
            
            var indicatorContent = Panel.Q<VisualElement>("tab-driver-contract__indicators-content");
            indicatorContent.Clear();
            // Duration is converted to an int. For example, ReferenceYear 2024 with Duration 3
            // yields indicators for 2024, 2025 and 2026.
            var length = Convert.ToInt32(ContractCondition[ConditionType.Terms]["Duration"]);
            Indicators = Enumerable.Range(Memory.ReferenceYear, length).Select(year =>
                new DriverItemContractYearElement(root, indicatorContent, year, driver)).ToList();
            
            
                
            AddButton = Panel.Q<Button>("AddButton");
            AddButton.RegisterCallback<ClickEvent>(_ =>
            {
                var driverPopup = new DriverItemContractPopup(root, Panel.Q<VisualElement>("popup-window__drivers"), driver);
                // The chosen team arrives as value and is wrapped in a DisplayTeam for the details
                // popup.
                driverPopup.SaveButtonClicked += value =>
                {
                    var contractDetailsPopup =
                        new DriverItemContractDetailsPopup(root, Panel.Q<VisualElement>("popup-window__contract-details"), driver, new DisplayTeam(value));
                    contractDetailsPopup.SaveButtonClicked += () =>
                    {
                        // AddWithAutoId gives the new contract its Id. The lines are then rebuilt
                        // from memory, so the new row gets its own remove handler.
                        App.memory.DriverContracts.AddWithAutoId(contractDetailsPopup.Contract());
                        UpdateDriverContracts(root, contractContent);
                        UpdateIndicators();
                    };
                    // Cancelling the details step reopens the team popup instead of ending the
                    // flow.
                    contractDetailsPopup.CancelButtonClicked += driverPopup.Show;
                    contractDetailsPopup.Show();
                };
                driverPopup.Show();
            });
            
            container.Add(Panel);
            
        }

        private void UpdateDriverContracts(VisualElement root, VisualElement contractContent)
        {
            // Each contract is reread by Id through DisplayDriverContract, so the rows show the
            // stored state.
            var driverContracts = Memory.DriverContracts.Where(item => item.DriverId == Driver.Id)
                .Select(item => new DisplayDriverContract(item.Id)).ToList();
            
            contractContent.Clear();
            foreach (var driverContract in driverContracts)
            {
                var element = new DriverItemContractElement(root, contractContent, driverContract);
                // Each handler captures its own contract, so the removal matches only that Id.
                element.RemoveClick += () =>
                {
                    App.memory.DriverContracts.RemoveAll(item => item.Id == driverContract.Id);
                    // Only this row is detached; the list is not rebuilt.
                    element.Panel.RemoveFromHierarchy();
                    UpdateIndicators();
                };
            }
        }

        private void UpdateIndicators()
        {
            foreach (var indicator in Indicators)
            {
                indicator.Update();
            }
        }

        /// <summary>
        /// Always empty, so this tab never blocks the editor's save.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate() =>
            new();

        public override void Save() {}
    }
}
