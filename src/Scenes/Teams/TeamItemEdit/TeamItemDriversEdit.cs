/*
 * Lists the team's driver contracts, shows one indicator per contract year, and adds contracts
 * through two popups. The Add button opens a driver picker; saving it opens a contract-details
 * popup for the chosen driver. Saving that popup stores the contract and then refreshes both the
 * contract list and the indicators. Contracts are added and removed in App.memory right away, so
 * Save has nothing to flush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Person.Driver;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemDriversEditContent;
using Scenes.Teams.TeamItemEdit.TeamItemDriversEditContent.Popups;
using UnityEngine.UIElements;
using static Helpers.LangHelper;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemDriversEdit : TeamItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/tab-teams-drivers";
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        private static Memory Memory => App.memory;
        /// <summary>
        /// Read on each access from Memory.Conditions under the "Contract" and "Driver" keys.
        /// </summary>
        private static ConditionValues ContractCondition => Memory.Conditions["Contract"]["Driver"];
        private DisplayTeam Team { get; set; }
        private List<TeamItemDriverYearElement> Indicators { get; set; }
        private Button AddButton { get; set; }

        public TeamItemDriversEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;

            Panel = TemplatePrefab.CloneTree();
            VisualElement contractContent = Panel.Q<VisualElement>("tab-teams-drivers__lines");
            UpdateDriverContracts(root, contractContent);

            VisualElement indicatorContent = Panel.Q<VisualElement>("tab-teams-drivers__indicators");
            indicatorContent.Clear();

            // The Terms "Duration" value is stored as a double and rounded to a whole number of
            // years.
            int duration = Convert.ToInt32((double)ContractCondition[ConditionType.Terms]["Duration"]);
            // Builds one indicator per year starting at ReferenceYear; with ReferenceYear 2020 and
            // a duration of 3 the years are 2020, 2021 and 2022.
            Indicators = Enumerable.Range(Memory.ReferenceYear, duration)
                .Select(year => new TeamItemDriverYearElement(root, indicatorContent, year, team)).ToList();

            AddButton = Panel.Q<Button>("AddButton");
            // Each click creates new popup objects on the named popup hosts, and new handlers are
            // attached to them.
            AddButton.RegisterCallback<ClickEvent>(_ =>
            {
                TeamItemDriverPopup driverPopup = new TeamItemDriverPopup(root, Panel.Q<VisualElement>("popup-window__drivers"), team);
                driverPopup.SaveButtonClicked += value =>
                {
                    TeamItemContractDetailsPopup contractDetailsPopup = new TeamItemContractDetailsPopup(root, Panel.Q<VisualElement>("popup-window__contract-details"), team, new DisplayDriver(value, null));
                    contractDetailsPopup.SaveButtonClicked += () =>
                    {
                        // Stores the contract built by the popup, then rebuilds the contract rows
                        // and the indicators so both show it.
                        App.memory.DriverContracts.AddWithAutoId(contractDetailsPopup.Contract());
                        UpdateDriverContracts(root, contractContent);
                        UpdateIndicators();
                    };
                    // Cancelling the contract details shows the driver picker again.
                    contractDetailsPopup.CancelButtonClicked += driverPopup.Show; 
                    contractDetailsPopup.Show();
                };
                driverPopup.Show();
            });
            container.Add(Panel);
        }

        private void UpdateDriverContracts(VisualElement root, VisualElement contractContent)
        {
            // Contracts are sorted by DriverRole and then filtered to this team, so the rows
            // appear in role order.
            List<DisplayDriverContract> driverContracts = Memory.DriverContracts.OrderBy(item => item.DriverRole).Where(item => item.TeamId == Team.Id).Select(item => new DisplayDriverContract(item.Id)).ToList();

            contractContent.Clear();
            foreach (DisplayDriverContract driverContract in driverContracts)
            {
                TeamItemDriverElement element = new TeamItemDriverElement(root, contractContent, driverContract);
                element.RemoveClick += () =>
                {
                    // Removes the contract from memory first, then drops only this row rather than
                    // rebuilding the list, and refreshes the indicators.
                    Memory.DriverContracts.RemoveAll(item => item.Id == driverContract.Id);
                    element.Panel.RemoveFromHierarchy();
                    UpdateIndicators();
                };
            }

            contractContent.TranslateUIToolkitText();
        }

        private void UpdateIndicators()
        {
            // Each indicator re-reads its year after a contract is added or removed.
            foreach (TeamItemDriverYearElement item in Indicators) item.Update();
        }

        public override List<Tuple<string, BaseElement, string>> Validate() => new List<Tuple<string, BaseElement, string>>();

        public override void SetActiveEvent() { }

        public override void Save()
        {
        }
    }
}
