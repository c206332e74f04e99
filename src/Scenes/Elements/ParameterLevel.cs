/*
 * Shows a level from MinValue to MaxValue (0 to 10 by default) by toggling per-level classes on
 * its panel. Setting Value passes it through MinMax with the bounds. It then turns on the
 * "ParameterUnit-filled-N" class matching the stored level and turns off the rest in the range.
 * ValueChange is called even when the level did not change.
 */
using ExtUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ParameterLevel
    {

        private VisualTreeAsset templatePrefab;
        private static string Template { get => "templates/ParameterLevel"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }

        private VisualElement Panel { get; set; }
        private List<VisualElement> Values { get; set; }
        private int value;

        public int MinValue { get; set; } = 0;
        public int MaxValue { get; set; } = 10;
        public Action<int> ValueChange { get; set; }

        public int Value
        {
            get => value;
            set
            {
                this.value = value.MinMax(MinValue, MaxValue);
                // Example: range 0 to 10 and Value 3. The loop visits 0 through 10 and enables
                // only ParameterUnit-filled-3.
                for (int i = MinValue; i <= MaxValue; i++)
                {
                    Panel.EnableInClassList($"ParameterUnit-filled-{i}", i == this.value);
                }
                ValueChange?.Invoke(this.value);
            }
        }

        public ParameterLevel(VisualElement container, VisualElement panel = null)
        {
            Panel = panel ?? TemplatePrefab.CloneTree();
            // Gathers elements with class "ParameterUnit" under "ParameterUnit-container", so the
            // template must contain that container.
            Values = Panel.Q<VisualElement>("ParameterUnit-container").Query(className: "ParameterUnit").ToList();
            if(panel == null)
                container.Add(Panel);
        }

        public void Hide(bool value)
        {
            Panel.EnableInClassList("hide__display", value);
        }
    }
}
