/*
 * Fills a gearbox contract row with the supplier's current project quality and reliability, joined
 * with "/". Clicking remove deletes that contract from Memory by its id.
 */
using Models.Suppliers;
using Models.Suppliers.Gearbox;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemGearboxSupplierElement : TeamItemSupplierElement
    {
        public TeamItemGearboxSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var company = new DisplayGearboxCompany(contract.CounterpartyId);
            var currentProject = company.CurrentProject;
            
            AdditionElement.text = string.Join("/", new[] {currentProject.Quality, currentProject.Reliability});

            // Subscribed first, so memory no longer holds the contract when the owning block's
            // Update recounts.
            RemoveClick += () => {
                Memory.GearboxContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
