/*
 * Shows a tyre supply contract with its own layout: per-compound performance and wear-resistance
 * figures from the supplier's current project, plus the contract period in the addition label.
 * Removing the row deletes the contract from Memory.TyreContracts.
 */
using System;
using System.Collections.Generic;
using ExtUI;
using Helpers;
using Models.Suppliers;
using Models.Suppliers.Tyre;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public class TeamItemTyreSupplierElement : TeamItemSupplierElement
    {
        protected override string Template => "Teams/line-teams-suppliers-tyres";

        public TeamItemTyreSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract) : base(root, container, contract)
        {
            var supplier = new DisplayTyreCompany(contract.CounterpartyId);

            var project = supplier.CurrentProject;

            // Maps compound names to the numbered labels of the tyre layout; a name outside these
            // four throws KeyNotFoundException.
            var map = new Dictionary<string, string>
            {
                {"Soft", "1"},
                {"Hard", "2"},
                {"Intermediate", "3"},
                {"Wet", "4"}
            };

            // Without a current project an empty dictionary is iterated, so the compound labels
            // keep their template text. The values are cast to int, so 87.6 shows as 87.
            foreach (var (type, parameters) in project?.Parameters ?? new())
            {
                Panel.Q<Label>($"line-teams-suppliers__tyre-value-{map[type]}").text = string.Join("/", new List<int> { (int)parameters.Performance, (int)parameters.WearResistance });
            }

            // Uses the same indefinite rule as the base class period label.
            AdditionElement.text = contract.YearEnd == int.MaxValue ? LangHelper.GetPhrase("TeamSupplierEditElement", "Indefinite").LineBreaks() : new Pair<int, int>(contract.YearStart, contract.YearEnd).FormatInterval();

            RemoveClick += () =>
            {
                Memory.TyreContracts.RemoveAll(item => item.Id == contract.Id);
            };
        }
    }
}
