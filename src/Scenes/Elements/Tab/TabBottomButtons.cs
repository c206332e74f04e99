/*
 * Builds a Save/Cancel button bar from its template and forwards each button's click to
 * SaveClicked or CancelClicked. The handlers read those properties at click time, so they can be
 * assigned after construction, and an unset action makes the click do nothing. The text is
 * translated before the bar joins the container.
 */
using System;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements.Tab
{
    public class TabBottomButtons
    {
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Tab/tab-bottom-buttons"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        public Action SaveClicked { get; set; }
        public Action CancelClicked { get; set; }

        public TabBottomButtons(VisualElement container)
        {
            var panel = TemplatePrefab.CloneTree();
            panel.Q<Button>("SaveButton").clicked += () => SaveClicked?.Invoke();
            panel.Q<Button>("CancelButton").clicked += () => CancelClicked?.Invoke();
            panel.TranslateUIToolkitText();
            container.Add(panel);
        }
    }
}
