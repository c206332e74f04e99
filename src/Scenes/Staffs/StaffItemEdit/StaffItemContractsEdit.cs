/*
 * Contracts tab of the staff editor. The constructor lists the staff member's contracts and
 * creates one year indicator per contract year, starting at the reference year. It also wires the
 * add button to a two-step popup flow: first choose a team, then fill in the contract details.
 * Adding or removing a contract writes straight to App.memory and then refreshes the rows and
 * every indicator, so Validate reports nothing and Save writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Person.Staff;
using Models.Team;
using Scenes.Elements;
using Scenes.Staffs.StaffItemEdit.StaffItemContractsEditContent.Popups;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace Scenes.Staffs.StaffItemEdit {
    public class StaffItemContractsEdit : StaffItemBaseEdit {
        private static string Template => @"Staff/tab-staff-contract";

        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab {
            get { return templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        private static Memory Memory => App.memory;

        /// <summary>
        /// This is read from App.memory on each access. Its Terms entry supplies the contract
        /// duration used in the constructor.
        /// </summary>
        private static Models.ConditionValues ContractCondition => Memory.Conditions["Contract"]["Staff"];

        private DisplayStaff Staff { get; set; }

        private List<StaffItemContractsEditContent.StaffItemContractYearElement> Indicators { get; set; }

        private Button AddButton { get; set; }

        public StaffItemContractsEdit(VisualElement root, VisualElement container, DisplayStaff staff) {
            Staff = staff;
            Panel = TemplatePrefab.CloneTree();

            var contractContent = Panel.Q<VisualElement>("tab-staff-contract__lines");
            UpdateStaffContracts(root, contractContent);

            var indicatorContent = Panel.Q<VisualElement>("tab-staff-contract__indicators-content");
            indicatorContent.Clear();
            // The duration is stored as a double and rounded by Convert.ToInt32. With reference
            // year Y and a duration of 3, indicators are built for Y, Y+1 and Y+2.
            var contractDuration = System.Convert.ToInt32((double) ContractCondition[ConditionType.Terms]["Duration"]);
            Indicators = Enumerable
                .Range(Memory.ReferenceYear, contractDuration)
                .Select(year => new StaffItemContractsEditContent.StaffItemContractYearElement(root, indicatorContent, year, staff))
                .ToList();
            AddButton = Panel.Q<Button>("AddButton");
            AddButton.RegisterCallback<ClickEvent>(_ => {
                var staffPopup = new StaffItemContractPopup(root, Panel.Q<VisualElement>("popup-window__drivers"), staff);
                // A team picked in the first popup opens the details popup for that team.
                // Cancelling the details shows the team popup again. Saving stores the new
                // contract with an automatic id, then rebuilds the rows and indicators.
                staffPopup.SaveButtonClicked += value => {
                    var contractDetailsPopup = new StaffItemContractDetailsPopup(root, Panel.Q<VisualElement>("popup-window__contract-details"), staff, new DisplayTeam(value));
                    contractDetailsPopup.SaveButtonClicked += () => {
                        App.memory.StaffContracts.AddWithAutoId(contractDetailsPopup.Contract());
                        UpdateStaffContracts(root, contractContent);
                        UpdateIndicators();
                    };
                    contractDetailsPopup.CancelButtonClicked += staffPopup.Show;
                    contractDetailsPopup.Show();
                };
                staffPopup.Show();
            });
            container.Add(Panel);
        }

        /// <summary>
        /// Rebuilds the rows from scratch, showing only contracts whose StaffId matches this staff
        /// member. The container is cleared first so that repeated calls do not duplicate rows.
        /// </summary>
        private void UpdateStaffContracts(VisualElement root, VisualElement contractContent) {
            var staffContractsSource = Memory.StaffContracts
                .Where(item => item.StaffId == Staff.Id)
                .Select(item => new DisplayStaffContract(item.Id))
                .ToList();
            
            contractContent.Clear();
            foreach (var staffContract in staffContractsSource) {
                var element = new StaffItemContractsEditContent.StaffItemContractElement(root, contractContent, staffContract);
                // Removal deletes the contract from memory and detaches only this row instead of
                // rebuilding the list. It then refreshes the indicators so they reflect the
                // remaining contracts.
                element.RemoveClick += () => {
                    Memory.StaffContracts.RemoveAll(item => item.Id == staffContract.Id);
                    element.Panel.RemoveFromHierarchy();
                    UpdateIndicators();
                };
            }
        }

        private void UpdateIndicators() {
            foreach (var indicator in Indicators) {
                indicator.Update();
            }
        }

        public override List<Tuple<string, Scenes.Elements.BaseElement, string>> Validate() {
            return new List<Tuple<string, Scenes.Elements.BaseElement, string>>();
        }

        public override void Save() {
        }
    }
}
