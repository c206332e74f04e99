/*
 * Shows one editable row per tyre compound from the company's current project. On Save, it writes
 * the edited levels back into that project. Rows are kept by compound name so Save can match each
 * row to its dictionary entry.
 */
using System;
using System.Collections.Generic;
using Helpers;
using ExtUI;
using Scenes.Elements;
using Models;
using Models.Suppliers.Tyre;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tyres.TyreItemEdit
{
    public class TyreItemParametersEdit : TyreItemBaseEdit
    {
        private static string Template => "Tyres/tab-tyre-parameters";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private Dictionary<string, TyreItemParametersLineEdit> Items { get; set; } = new();
        private DisplayTyreCompany Tyre { get; set; }

        public TyreItemParametersEdit(VisualElement root, VisualElement container, DisplayTyreCompany tyre)
        {
            Panel = TemplatePrefab.CloneTree();

            Tyre = tyre;
            var linesContainer = Panel.Q<VisualElement>("tab-settings-engines-contracts-limit-content");
            linesContainer.Clear();
            // Without a current project the loop gets an empty dictionary, so the tab shows no
            // rows.
            foreach (var (compound, param) in Tyre.CurrentProject?.Parameters ?? new())
            {
                var line = new TyreItemParametersLineEdit(root, linesContainer, compound, param);
                Items.Add(compound, line);
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Nothing here can fail, so this tab never blocks saving.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void Save()
        {
            var project = Tyre.CurrentProject;
            foreach (var (compound, element) in Items)
            {
                // Items is empty when there was no project, so this loop never runs and project!
                // is never reached with null. Each entry is replaced by a new TyreParam whose
                // levels are bounded by the runtime's MaxLevel and MinLevel.
                project!.Parameters[compound] = new TyreParam
                {
                    Performance = new ParameterValue(element.Value["Performance"], App.runtime.MaxLevel,
                        App.runtime.MinLevel),
                    WearResistance = new ParameterValue(element.Value["WearResistance"], App.runtime.MaxLevel,
                        App.runtime.MinLevel),
                };
            }
        }
    }
}
