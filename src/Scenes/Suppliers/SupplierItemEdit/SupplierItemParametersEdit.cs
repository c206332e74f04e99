/*
 * Builds the parameters tab of a supplier editor, with one skill line for each of the current
 * project's Reliability and Quality values. Each line's change handler writes straight into the
 * project, clamped to 1..MaxLevel. Because edits apply as they happen, Validate returns no entries
 * and Save has nothing left to do.
 */
using System;
using System.Collections.Generic;
using ExtUI;
using Helpers;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Suppliers.SupplierItemEdit
{
    public class SupplierItemParametersEdit : SupplierItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;
        private static string Template => "Suppliers/tab-suppliers-parameter";
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        
        private VisualElement ContainerParametersElement { get; set; }
        
        private readonly Func<string, string> translate =
            item => LangHelper.GetPhrase(
                    "SupplierParametersEdit",
                    item)
                .LineBreaks();

        public SupplierItemParametersEdit(VisualElement root, VisualElement container, IDisplaySupplier supplier)
        {
            Panel = TemplatePrefab.CloneTree();

            ContainerParametersElement = Panel.Q<VisualElement>("tab-engine-parameter-lines");
            ContainerParametersElement.Clear();

            var project = supplier.CurrentProject;
            
            // Each key is the property's name, used both as the translation key for the label and
            // to choose which property the change handler updates.
            var parameterList = new List<(string, int)>
            {
                (nameof(project.Reliability), project.Reliability),
                (nameof(project.Quality), project.Quality)
            };
            
            foreach (var (key, value) in parameterList)
            {
                var line = new SkillLineElement(
                        ContainerParametersElement,
                        translate(key))
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = value
                };
                // The slider runs from MinLevel to MaxLevel, but the stored value is clamped to at
                // least 1 and at most MaxLevel. For example, 0 is stored as 1, and anything above
                // MaxLevel is stored as MaxLevel.
                line.ValueChange += value =>
                {
                    switch (key)
                    {
                        case nameof(project.Reliability):
                            project.Reliability = Math.Min(Math.Max(value, 1), App.runtime.MaxLevel);
                            break;
                        case nameof(project.Quality):
                            project.Quality = Math.Min(Math.Max(value, 1), App.runtime.MaxLevel);
                            break;
                    }
                };
            }
            
            container.Add(Panel);
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new();
        }

        /// <summary>
        /// Changes were already written to the project in the ValueChange handlers, not deferred to
        /// this call.
        /// </summary>
        public override void Save()
        {
            // Nothing to save!
        }
    }
}
