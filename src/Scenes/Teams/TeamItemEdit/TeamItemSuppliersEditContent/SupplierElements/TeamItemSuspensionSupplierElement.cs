/*
 * Suspension counterpart of the hydraulics row: it adds the suspension supplier's current project
 * quality and reliability to the base row and deletes the contract from Memory.SuspensionContracts
 * on remove.
 */
using System.Collections.Generic;
using Models.Suppliers;
using Models.Suppliers.Suspension;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemSuspensionSupplierElement : TeamItemSupplierElement
    {
        public TeamItemSuspensionSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var supplier = new DisplaySuspensionCompany(contract.CounterpartyId);

            var currentProject = supplier.CurrentProject;

            // Shown as quality/reliability, for example 8/6.
            AdditionElement.text = string.Join("/", new List<int> { currentProject.Quality, currentProject.Reliability });

            RemoveClick += () =>
            {
                // Every stored suspension contract with this contract's id is removed.
                Memory.SuspensionContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
