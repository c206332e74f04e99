/*
 * Base for one row in a team's supplier list: it clones a layout template, fills in the
 * counterparty name and contract period, and adds the row to the given container. Subclasses fill
 * AdditionElement with their own figures and append to RemoveClick the code that deletes the
 * contract from Memory; the remove button only raises that action.
 */
using System;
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
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
    public abstract class TeamItemSupplierElement
    {
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamSupplierEditElement", item).LineBreaks();

        public VisualElement Panel { get; set; }

        private enum Elements
        {
            Indefinite
        }

        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Subclasses override this to use another layout; it is read from this constructor before
        /// the subclass constructor runs, so the override must not depend on subclass fields.
        /// </summary>
        protected virtual string Template => "Teams/line-teams-suppliers";

        /// <summary>
        /// Loads the template from Resources on first use and reuses it afterwards.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        protected static Memory Memory => App.memory;

        private Label NameElement { get; set; }

        private Label DurationElement { get; set; }

        protected Label AdditionElement { get; set; }

        private Button RemoveButton { get; set; }

        public Action RemoveClick { get; set; }

        protected TeamItemSupplierElement(VisualElement root, VisualElement container, IDisplayComponentContract contract)
        {
            Panel = TemplatePrefab.CloneTree();

            NameElement = Panel.Q<Label>("line-teams-suppliers-value-1");

            // The name and period labels are filled only if the template contains them.
            if (NameElement != null)
            {
                NameElement.text = contract.CounterpartyName;
            }

            AdditionElement = Panel.Q<Label>("line-teams-suppliers-value-2");

            DurationElement = Panel.Q<Label>("line-teams-suppliers-value-3");

            if (DurationElement != null)
            {
                // An end year of int.MaxValue marks an indefinite contract; otherwise the start
                // and end years are formatted as an interval.
                DurationElement.text = contract.YearEnd == int.MaxValue ? translate($"{Elements.Indefinite}") : new Pair<int, int>(contract.YearStart, contract.YearEnd).FormatInterval();
            }

            RemoveButton = Panel.Q<Button>("cancel-button");

            // The template must provide a cancel-button element, because it is used without a null
            // check.
            RemoveButton.RegisterCallback<ClickEvent>((_) => { RemoveClick?.Invoke(); });

            container.Add(Panel);
        }
    }
}
