/*
 * Shows one hydraulics supply contract as a row, adding the supplier's current project quality and
 * reliability to the base row and deleting the contract from Memory when the row's remove button
 * is clicked.
 */
using System.Collections.Generic;
using Models.Suppliers;
using Models.Suppliers.Hydraulics;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemHydraulicsSupplierElement : TeamItemSupplierElement
    {
        public TeamItemHydraulicsSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var supplier = new DisplayHydraulicsCompany(contract.CounterpartyId);

            var currentProject = supplier.CurrentProject;

            // Written as quality/reliability, for example 7/5.
            AdditionElement.text = string.Join("/", new List<int> { currentProject.Quality, currentProject.Reliability });

            RemoveClick += () =>
            {
                // Removes every stored hydraulics contract whose id equals this contract's id.
                Memory.HydraulicsContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
