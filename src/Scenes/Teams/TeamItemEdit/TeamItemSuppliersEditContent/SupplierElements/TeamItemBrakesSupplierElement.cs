/*
 * Fills a brakes contract row with the supplier's current project quality and reliability, joined
 * with "/". Clicking remove deletes that contract from Memory by its id.
 */
using Models.Suppliers;
using Models.Suppliers.Brakes;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemBrakesSupplierElement : TeamItemSupplierElement
    {
        public TeamItemBrakesSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var company = new DisplayBrakesCompany(contract.CounterpartyId);
            var currentProject = company.CurrentProject;

            AdditionElement.text = string.Join("/", new[] {currentProject.Quality, currentProject.Reliability});

            // Subscribed in the constructor, so it runs before the handler the block adds later,
            // and memory is already updated when the block refreshes.
            RemoveClick += () => {
                Memory.BrakesContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
