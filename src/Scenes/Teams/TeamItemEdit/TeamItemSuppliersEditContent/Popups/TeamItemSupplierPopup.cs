/*
 * Lets the user find a supplier of one type by name and pick it. The constructor locates the
 * search field, list and buttons and puts a tip label in the empty list; click handlers are
 * attached only by Show and detached by save or cancel. A search rebuilds the list with one radio
 * line per matching company, and the radio selection is held in SelectedId. Save passes that id to
 * SaveButtonClicked, and both save and cancel reset the field and list back to the tip.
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
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.Popups
{
    public class TeamItemSupplierPopup
    {
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamSupplierPopup", item).LineBreaks();

        private static Memory Memory => App.memory;

        private VisualElement Panel { get; set; }

        private DisplayTeam Team { get; set; }

        public SupplierType SupplierType { get; set; }

        /// <summary>
        /// Id of the supplier whose radio line is selected; null before any selection and after
        /// each new search.
        /// </summary>
        public int? SelectedId { get; set; }

        private BetterTextField SearchFiled { get; set; }

        private Button SearchButton { get; set; }

        private VisualElement ScrollContainer { get; set; }

        private Label ScrollText { get; set; }

        private Button SaveButton { get; set; }

        private Button CancelButton { get; set; }

        private enum Elements
        {
            SearchPlaceholder
        }

        /// Событие при сохранении
        public Action<int> SaveButtonClicked { get; set; }

        public TeamItemSupplierPopup(VisualElement root, VisualElement element, DisplayTeam team, SupplierType supplierType)
        {
            Panel = element;

            Team = team;

            this.SupplierType = supplierType;

            SearchFiled = Panel.Q<BetterTextField>("text-input");

            SearchFiled.value = string.Empty;

            SearchFiled.Placeholder = translate($"{Elements.SearchPlaceholder}");

            // Buttons are looked up by their property names, so the element names in the layout
            // must match them.
            SearchButton = Panel.Q<Button>(nameof(SearchButton));

            ScrollContainer = Panel.Q<VisualElement>("scroll-container");

            ScrollContainer.Clear();

            AddLabel();

            SaveButton = Panel.Q<Button>(nameof(SaveButton));

            CancelButton = Panel.Q<Button>(nameof(CancelButton));
        }

        /// Добавление обработчиков
        private void AddCallbacks()
        {
            SearchButton.RegisterCallback<ClickEvent>(SearchButtonClick);

            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);

            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        /// Удаление обработчиков
        private void RemoveCallbacks()
        {
            SearchButton.UnregisterCallback<ClickEvent>(SearchButtonClick);

            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);

            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");

            Panel.RemoveFromClassList("hide__display");

            AddCallbacks();
        }

        /// <summary>
        /// Creates a new tip label each time, because clearing the list removes the previous one.
        /// </summary>
        private void AddLabel()
        {
            ScrollText = new Label(translate("TipText"));

            ScrollText.AddToClassList("text-main");

            ScrollText.AddToClassList("tip-text");

            ScrollContainer.Add(ScrollText);
        }

        private void SearchButtonClick(ClickEvent evt)
        {
            SelectedId = null;

            ScrollContainer.Clear();

            // A blank or whitespace-only query lists nothing and restores the tip.
            if (string.IsNullOrWhiteSpace(SearchFiled.value))
            {
                AddLabel();

                return;
            }

            // Copies the company list for this supplier type from Memory into a common ISupplier
            // list; an unlisted supplier type throws ArgumentOutOfRangeException.
            var suppliers = SupplierType switch
            {
                SupplierType.Engine => new List<ISupplier>(Memory.EngineCompanies),
                SupplierType.Hydraulics => new List<ISupplier>(Memory.HydraulicsCompanies),
                SupplierType.Suspension => new List<ISupplier>(Memory.SuspensionCompanies),
                SupplierType.Gearbox => new List<ISupplier>(Memory.GearboxCompanies),
                SupplierType.Brakes => new List<ISupplier>(Memory.BrakesCompanies),
                SupplierType.Tyre => new List<ISupplier>(Memory.TyreCompanies),
                _ => throw new ArgumentOutOfRangeException()
            };

            // Matching is a case-insensitive substring test done through ToLower: the query 'ra'
            // matches any name containing 'RA', 'Ra' or 'ra'.
            foreach (var supplier in suppliers.Where(item => item.Name.ToLower().Contains(SearchFiled.value.ToLower())))
            {
                var element = new RadioLineElement(ScrollContainer, supplier.Name);

                // Selecting a line stores its supplier's id, and a deselect event clears it back
                // to null.
                element.Selected += value => SelectedId = value ? supplier.Id : null;
            }
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            // Save does nothing until a supplier is selected, so the popup stays open.
            if (!SelectedId.HasValue)
            {
                return;
            }

            Panel.AddToClassList("hide__display");

            SaveButtonClicked?.Invoke(SelectedId.Value);

            RemoveCallbacks();

            // Resetting the field and list means the next Show starts from the tip, though
            // SelectedId keeps its value until the next search.
            SearchFiled.value = "";

            ScrollContainer.Clear();

            AddLabel();
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            // Cancel hides the parent overlay too and raises no event.
            Panel.parent.AddToClassList("hide__display");

            Panel.AddToClassList("hide__display");

            RemoveCallbacks();

            SearchFiled.value = "";

            ScrollContainer.Clear();

            AddLabel();
        }
    }
}
