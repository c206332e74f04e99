/*
 * Clones a labelled row template and binds an IntegerInputElement to its "text-input" field. It
 * exposes that element's range, value and change handler. Passing a panel reuses existing markup
 * instead of cloning, and in that case the row is not added to the container.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class IntegerInputLineElement
    {
        
        private VisualTreeAsset templatePrefab;
        private static string Template { get => "Elements/Line/line-label-integer-input"; }
        private VisualTreeAsset TemplatePrefab
        {
            get => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        }


        private VisualElement Panel { get; set; }
        private Label Label { get; set; }
        private IntegerInputElement IntegerField { get; set; }

        public int MinValue { get => IntegerField.MinValue; set => IntegerField.MinValue = value; }
        public int MaxValue { get => IntegerField.MaxValue; set => IntegerField.MaxValue= value; }
        public Action<int> ValueChange { get => IntegerField.ValueChange; set => IntegerField.ValueChange = value; }


        public IntegerInputLineElement(VisualElement container, string name, VisualElement panel = null)
        {
            Panel = panel ?? TemplatePrefab.CloneTree();
            Label = Panel.Q<Label>("line-label-input-value");
            Label.text = name;
            // Handing over the existing field stops IntegerInputElement from creating its own
            // field or adding one to the row.
            IntegerField = new IntegerInputElement(Panel, Panel.Q<IntegerField>("text-input"));
            if (panel == null)
                container.Add(Panel);
        }

        public int Value { 
            get => IntegerField.Value; set => IntegerField.Value = value;  
        }

        public void Hide(bool value)
        {
            // True adds "hide__display" to the row and false removes it.
            Panel.EnableInClassList("hide__display", value);
        }
    }
}
