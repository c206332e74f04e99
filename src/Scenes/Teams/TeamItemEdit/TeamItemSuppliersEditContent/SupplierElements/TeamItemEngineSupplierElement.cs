/*
 * Fills an engine contract row with four figures from the supplier's current project: power,
 * reliability, heating and fuel economy. Clicking remove deletes that contract from Memory by its
 * id.
 */
using Models.Suppliers;
using Models.Suppliers.Engine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemEngineSupplierElement : TeamItemSupplierElement
    {
        public TeamItemEngineSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var company = new DisplayEngineCompany(contract.CounterpartyId);
            var currentProject = company.CurrentProject;

            // Each figure is cast to int, which drops the fraction. Values 87.6, 90, 75.2 and 60
            // show as "87/90/75/60".
            AdditionElement.text = string.Join("/", new[]
            {
                (int)currentProject.Power, (int)currentProject.Reliability,
                (int)currentProject.Heating, (int)currentProject.FuelEconomy
            });

            // Runs before the block's own remove handler, which is subscribed later, so the
            // recount sees the contract already gone.
            RemoveClick += () => {
                Memory.EngineContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
