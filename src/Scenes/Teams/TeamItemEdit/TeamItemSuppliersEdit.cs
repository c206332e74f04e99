/*
 * Builds the suppliers tab of the team editor. It shows one contract block for each supplier kind,
 * in a fixed order, and one indicator row for each year of a contract term, starting at the
 * reference year. Adding a contract goes through two popups in turn: first the supplier is picked,
 * then the contract details are entered. Saving the details writes a new contract into the
 * matching Memory list, rebuilds every block and refreshes the year rows. Removing a contract
 * inside a block fires that block's Update, which refreshes the year rows and the tyre add button
 * without a rebuild. All contract data is read from App.memory each time, so a block never relies
 * on a list captured earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Engine;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using Models.Suppliers.Suspension;
using Models.Suppliers.Tyre;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent;
using Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.Popups;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemSuppliersEdit : TeamItemBaseEdit
    {
        // Template
        private static string Template => "Teams/tab-teams-suppliers";

        /// <summary>
        /// Cached per instance: the first read of TemplatePrefab loads the asset through
        /// Resources.Load, and later reads reuse it.
        /// </summary>
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));


        // Properties

        private static Memory Memory => App.memory;
        /// <summary>
        /// Contract terms come from the Staff entry of the Contract conditions; its Duration term
        /// sets how many year rows are built.
        /// </summary>
        private static Models.ConditionValues ContractCondition => Memory.Conditions["Contract"]["Staff"];

        /// <summary>
        /// Team must be set before UpdateSupplierContracts runs, because Contracts filters by
        /// Team.Id.
        /// </summary>
        private DisplayTeam Team { get; set; }
        /// <summary>
        /// Kept so UpdateIndicators can recount every year row after a contract is added or
        /// removed.
        /// </summary>
        private List<TeamItemSuppliersYearElement> Indicators { get; set; }


        public TeamItemSuppliersEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;
            Panel = TemplatePrefab.CloneTree();

            // Panel has to be cloned first, since both content areas are looked up inside it.
            var contractContent = Panel.Q<VisualElement>("tab-teams-suppliers__lines");

            UpdateSupplierContracts(root, contractContent);


            var indicatorContent = Panel.Q<VisualElement>("tab-teams-suppliers__indicators-content");
            indicatorContent.Clear();

            // Convert.ToInt32 throws if the stored term can't be read as an integer.
            int duration = Convert.ToInt32(ContractCondition[ConditionType.Terms]["Duration"]);
            // With ReferenceYear 2020 and Duration 3, rows are built for 2020, 2021 and 2022. A
            // duration of 0 builds no rows, and a negative one makes Enumerable.Range throw
            // ArgumentOutOfRangeException.
            Indicators = Enumerable.Range(Memory.ReferenceYear, duration)
                .Select(year => new TeamItemSuppliersYearElement(root, indicatorContent, year, team)).ToList();

            // The panel is attached only after both the blocks and the year rows are filled in.
            container.Add(Panel);
        }

        /// <summary>
        /// Clears the area and rebuilds all blocks from memory. It runs once from the constructor
        /// and again after every saved contract, so the old blocks and their button callbacks are
        /// dropped along with the cleared children.
        /// </summary>
        private void UpdateSupplierContracts(VisualElement root, VisualElement contractContent)
        {
            contractContent.Clear();
            // Blocks appear in this list's order, which differs from the indicator order used in
            // the year rows.
            List<SupplierType> suplierOrder = new List<SupplierType>
            {
                SupplierType.Engine, SupplierType.Tyre, SupplierType.Brakes,
                SupplierType.Hydraulics, SupplierType.Gearbox, SupplierType.Suspension
            };

            foreach (var supplierType in suplierOrder)
            {
                // Fetched once per block: this list feeds both the rows drawn now and the first
                // tyre check below.
                var contracts = Contracts(supplierType);
                var contractBlock = new TeamItemSuppliersBlockElement(root, contractContent, supplierType, contracts);

                var addButton = contractBlock.Panel.Q<Button>("AddButton");
                // The tyre block allows only one contract through this screen. Its Add button's
                // parent is hidden once any tyre contract exists for the team, while the other
                // kinds always show theirs.
                addButton.parent.EnableInClassList("hide__display", supplierType == SupplierType.Tyre && contracts.Count > 0);
                // Runs after a row inside the block has been removed. The tyre check calls
                // Contracts again rather than reusing the captured list, which still holds the
                // removed contract.
                contractBlock.Update += () =>
                {
                    UpdateIndicators();
                    addButton.parent.EnableInClassList("hide__display",
                        supplierType == SupplierType.Tyre && Contracts(supplierType).Count > 0);
                };
                // Every click creates fresh popup objects inside the named popup containers of
                // this panel.
                addButton.RegisterCallback<ClickEvent>(_ =>
                {
                    var popup = new TeamItemSupplierPopup(root, Panel.Q<VisualElement>("popup-window__suppliers"), Team,
                        supplierType);
                    // The value chosen in the supplier popup is passed on to the details popup,
                    // which builds the contract from it.
                    popup.SaveButtonClicked += value =>
                    {
                        var contractDetailsPopup = new TeamItemContractDetailsPopup(root,
                            Panel.Q<VisualElement>("popup-window__contract-details"), Team, supplierType, value);

                        contractDetailsPopup.SaveButtonClicked += () =>
                        {
                            // Contract() reads the details entered in the popup. The switch below
                            // copies its fields into a new stored contract of the matching type,
                            // marked Active.
                            var contract = contractDetailsPopup.Contract();
                            switch (supplierType)
                            {
                                case SupplierType.Engine:
                                    Memory.EngineContracts.AddWithAutoId<EngineContract>(new EngineContract
                                    {
                                        ComponentId = contract.ComponentId,
                                        TeamId = contract.TeamId,
                                        YearStart = contract.YearStart,
                                        YearEnd = contract.YearEnd,
                                        Active = true,
                                        Salary = contract.Salary,
                                        Type = contract.Type
                                    });
                                    break;
                                case SupplierType.Hydraulics:
                                    Memory.HydraulicsContracts.AddWithAutoId<HydraulicsContract>(
                                        new HydraulicsContract
                                        {
                                            ComponentId = contract.ComponentId,
                                            TeamId = contract.TeamId,
                                            YearStart = contract.YearStart,
                                            YearEnd = contract.YearEnd,
                                            Active = true,
                                            Salary = contract.Salary,
                                            Type = contract.Type
                                        });
                                    break;
                                case SupplierType.Suspension:
                                    Memory.SuspensionContracts.AddWithAutoId<SuspensionContract>(
                                        new SuspensionContract
                                        {
                                            ComponentId = contract.ComponentId,
                                            TeamId = contract.TeamId,
                                            YearStart = contract.YearStart,
                                            YearEnd = contract.YearEnd,
                                            Active = true,
                                            Salary = contract.Salary,
                                            Type = contract.Type
                                        });
                                    break;
                                case SupplierType.Gearbox:
                                    Memory.GearboxContracts.AddWithAutoId<GearboxContract>(new GearboxContract
                                    {
                                        ComponentId = contract.ComponentId,
                                        TeamId = contract.TeamId,
                                        YearStart = contract.YearStart,
                                        YearEnd = contract.YearEnd,
                                        Active = true,
                                        Salary = contract.Salary,
                                        Type = contract.Type
                                    });
                                    break;
                                case SupplierType.Brakes:
                                    Memory.BrakesContracts.AddWithAutoId<BrakesContract>(new BrakesContract
                                    {
                                        ComponentId = contract.ComponentId,
                                        TeamId = contract.TeamId,
                                        YearStart = contract.YearStart,
                                        YearEnd = contract.YearEnd,
                                        Active = true,
                                        Salary = contract.Salary,
                                        Type = contract.Type
                                    });
                                    break;
                                // Tyre contracts use other field names: the component id goes into
                                // TyreId and the salary into Cost.
                                case SupplierType.Tyre:
                                    Memory.TyreContracts.AddWithAutoId<TyreContract>(new TyreContract
                                    {
                                        TyreId = contract.ComponentId,
                                        TeamId = contract.TeamId,
                                        YearStart = contract.YearStart,
                                        YearEnd = contract.YearEnd,
                                        Active = true,
                                        Cost = contract.Salary,
                                        Type = contract.Type
                                    });
                                    break;

                                default:
                                    // Only reached by a supplier kind outside the six handled
                                    // here.
                                    throw new ArgumentOutOfRangeException();
                            }

                            // The rebuild makes the new contract appear and re-applies the tyre
                            // button rule. The year rows are refreshed afterwards so the new
                            // contract counts in its years.
                            UpdateSupplierContracts(root, contractContent);
                            UpdateIndicators();
                        };

                        // Cancelling the details returns to the supplier popup by showing it
                        // again, rather than closing the whole flow.
                        contractDetailsPopup.CancelButtonClicked += popup.Show;

                        contractDetailsPopup.Show();
                    };

                    popup.Show();
                });
            }

            // Translation runs over the whole panel after each rebuild, so freshly cloned block
            // text is translated too.
            Helpers.LangHelper.TranslateUIToolkitText(Panel);
        }

        /// <summary>
        /// Returns display wrappers for all contracts of one kind whose TeamId equals this team's
        /// id. Year and the Active flag are not checked. A new list is built on each call, so
        /// callers get a snapshot of memory at that moment.
        /// </summary>
        private List<IDisplayComponentContract> Contracts(SupplierType supplierType)
        {
            return supplierType switch
            {
                SupplierType.Engine => new List<IDisplayComponentContract>(Memory.EngineContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplayEngineContract(item.Id))),
                SupplierType.Hydraulics => new List<IDisplayComponentContract>(Memory.HydraulicsContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplayHydraulicsContract(item.Id))),
                SupplierType.Suspension => new List<IDisplayComponentContract>(Memory.SuspensionContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplaySuspensionContract(item.Id))),
                SupplierType.Gearbox => new List<IDisplayComponentContract>(Memory.GearboxContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplayGearboxContract(item.Id))),
                SupplierType.Brakes => new List<IDisplayComponentContract>(Memory.BrakesContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplayBrakesContract(item.Id))),
                SupplierType.Tyre => new List<IDisplayComponentContract>(Memory.TyreContracts
                    .Where(item => item.TeamId == Team.Id)
                    .Select(item => new DisplayTyreContract(item.Id))),

                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Each year row recounts its contracts straight from memory, so this is safe to call after
        /// any add or remove.
        /// </summary>
        private void UpdateIndicators()
        {
            foreach (var indicator in Indicators)
            {
                indicator.Update();
            }
        }

        /// <summary>
        /// An empty list means this tab reports no validation errors.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void SetActiveEvent()
        {
        }

        public override void Save()
        {
        }
    }
}
