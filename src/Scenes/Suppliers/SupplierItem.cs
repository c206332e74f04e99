/*
 * Builds one row of a suppliers list from a UXML template and appends it to the given container.
 * The constructor fills the name, type, quality and reliability labels from the supplier's current
 * project. It routes the row's edit and cancel buttons to the EditClicked and RemoveClicked
 * callbacks. Rows at odd indexes get a darker background.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Suppliers
{
    public class SupplierItem
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Suppliers/line-suppliers-list";
        /// <summary>
        /// Loads the template once per instance on first access and keeps it in templatePrefab for
        /// later reads.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public SupplierItem(VisualElement container, IDisplaySupplier supplier, SupplierType supplierType, int index)
        {
            Panel = TemplatePrefab.CloneTree();

            var nameLabel = Panel.Q<Label>("line-suppliers-list-value-1");
            nameLabel.text = supplier.Name;

            var typeLabel = Panel.Q<Label>("line-suppliers-list-value-2");
            typeLabel.text = $"{supplierType}";

            var project = supplier.CurrentProject;

            // Order matters: Quality goes to label value-3 and Reliability to value-4.
            var items = new List<int>() { project.Quality, project.Reliability };
            // Range(3, 2) yields label numbers 3 and 4, and Select pairs each with its position 0
            // and 1, which indexes into items.
            foreach (var (key, element) in Enumerable.Range(3, items.Count).Select((item, key) => (key, Panel.Q<Label>($"line-suppliers-list-value-{item}"))).ToList())
            {
                var value = items[key];
                element.text = $"{value}";
            }

            // The lambdas read the callback properties at click time, so handlers assigned after
            // the constructor returns still fire.
            Panel.Q<Button>("EditButton").clicked += () => EditClicked?.Invoke();
            Panel.Q<Button>("cancel-button").clicked += () => RemoveClicked?.Invoke();

            if (index % 2 is not 0)
            {
                Panel.AddToClassList("bg-color-dark");
            }

            container.Add(Panel);
        }
    }
}
