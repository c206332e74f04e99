/*
 * Builds a tab strip: each AddTab puts a header button in the header row and its panel in the
 * content area, and records the pair in Tabs. Select marks one pair as active and hides every
 * other panel through the hide__display class. A header click runs Select for its own panel before
 * raising the returned Tab's Clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements.Tab
{
    public class TabContainer
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Tab/tab-container"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private VisualElement Headers { get; set; }
        private VisualElement Content { get; set; }
        private List<(Button header, VisualElement panel)> Tabs { get; } = new List<(Button header, VisualElement panel)>();

        public TabContainer(VisualElement container)
        {
            Panel = TemplatePrefab.CloneTree();
            Headers = Panel.Q<VisualElement>("tab-headers");
            Content = Panel.Q<VisualElement>("tab-content");
            container.Add(Panel);
        }

        public Tab AddTab(string title, VisualElement panel)
        {
            var tab = new Tab();
            var header = new Button { name = "tab-header", text = title };
            header.AddToClassList("tab-header");
            header.clicked += () =>
            {
                Select(panel);
                tab.Clicked?.Invoke();
            };
            Headers.Add(header);
            Content.Add(panel);
            Tabs.Add((header, panel));
            // Reselects the first tab after every add, so the first tab added stays shown; with
            // three tabs added, the first is active and the other two are hidden.
            Select(Tabs[0].panel);
            return tab;
        }

        private void Select(VisualElement selected)
        {
            foreach (var (header, panel) in Tabs)
            {
                header.EnableInClassList("tab-header_active", panel == selected);
                panel.EnableInClassList("hide__display", panel != selected);
            }
        }
    }
}
