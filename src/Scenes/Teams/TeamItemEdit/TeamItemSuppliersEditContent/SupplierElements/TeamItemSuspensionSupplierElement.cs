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

            var params_ = supplier.CurrentProject;

            AdditionElement.text = string.Join("/", new List<int> { params_.Quality, params_.Reliability });

            RemoveClick += () =>
            {
                Memory.SuspensionContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
