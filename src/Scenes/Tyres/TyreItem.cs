/*
 * Builds one row of the tyre supplier list from a template: name, finance and current project
 * level. Its edit and remove buttons call whatever handlers the owner assigns. Odd rows get a
 * darker background.
 */
using System;
using Models.Suppliers.Tyre;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tyres
{
    public class TyreItem
    {
        private static string Template => "Tyres/line-tyres-list";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public TyreItem(VisualElement container, DisplayTyreCompany tyre, int index)
        {
            Panel = TemplatePrefab.CloneTree();

            Panel.Q<Label>("line-tyres-list-value-1").text = tyre.Name;
            Panel.Q<Label>("line-tyres-list-value-2").text = $"{tyre.Finance}";
            // The cell is blank when the company has no current project.
            Panel.Q<Label>("line-tyres-list-value-3").text = $"{tyre.CurrentProject?.Level}";

            // Handlers are read at click time, so they can be set after construction; unset ones
            // do nothing.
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
