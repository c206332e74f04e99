/*
 * Renders one titled block for a single supplier kind, with one row per contract passed in. The
 * row class is chosen by the kind. When a row is removed, the block takes it off the screen and
 * tells its owner through Update. The owner uses that callback to refresh the year indicators and
 * the tyre add button.
 */
using System;
using System.Collections.Generic;
using ExtUI;
using Helpers;
using Models.Suppliers;
using Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements;
using static Helpers.LangHelper;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent
{
    public class TeamItemSuppliersBlockElement
    {
        // Template
        private static string Template => "Teams/tab-teams-suppliers-block";

        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab =>
            templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));


        // Properties

        private static Memory Memory => App.memory;
        public VisualElement Panel { get; set; }
        private Label TitleElement { get; set; }
        /// <summary>
        /// Assigned by the owner after construction. It stays null until then, which is why it is
        /// invoked with ?.
        /// </summary>
        public Action Update { get; set; }

        /// <summary>
        /// Looks up a phrase in the "TeamSupplierEdit" group by key, then passes it through
        /// LineBreaks.
        /// </summary>
        readonly Func<string, string> translate = (item) => LangHelper.GetPhrase("TeamSupplierEdit", item).LineBreaks();

        public TeamItemSuppliersBlockElement(VisualElement root, VisualElement container, SupplierType supplierType, List<IDisplayComponentContract> contracts)
        {
            Panel = TemplatePrefab.CloneTree();

            TitleElement = Panel.Q<Label>("tab-teams-staff-block-heading");
            // The key is the enum name, such as "Engine" or "Tyre".
            TitleElement.text = translate($"{supplierType}");

            var contentElement = Panel.Q<VisualElement>("tab-teams-staff-block-content");
            // Clears whatever the template holds in the content area, so only real contract rows
            // remain.
            contentElement.Clear();
            foreach (var contract in contracts)
            {
                // The row class decides what figures are shown and which Memory list removal
                // deletes from. A kind outside the six throws.
                TeamItemSupplierElement element = supplierType switch
                {
                    SupplierType.Engine => new TeamItemEngineSupplierElement(root, contentElement, contract),
                    SupplierType.Hydraulics => new TeamItemHydraulicsSupplierElement(root, contentElement, contract),
                    SupplierType.Suspension => new TeamItemSuspensionSupplierElement(root, contentElement, contract),
                    SupplierType.Gearbox => new TeamItemGearboxSupplierElement(root, contentElement, contract),
                    SupplierType.Brakes => new TeamItemBrakesSupplierElement(root, contentElement, contract),
                    SupplierType.Tyre => new TeamItemTyreSupplierElement(root, contentElement, contract),

                    _ => throw new ArgumentOutOfRangeException(nameof(supplierType), supplierType, null)
                };

                // Added after the row's constructor subscribed its own handler, so the contract is
                // already gone from memory when this runs.
                element.RemoveClick += () =>
                {
                    // Only this row is detached. The block is not rebuilt, and the other rows keep
                    // their state.
                    element.Panel.RemoveFromHierarchy();

                    Update?.Invoke();

                };
            }

            container.Add(Panel);

        }
    }
}
