/*
 * Lists each compound of the company's current project inside a panel cloned from its own
 * template. Each compound gets a value line followed by two skill lines. The skill lines start at
 * the project's stored performance and wear-resistance levels and are limited to the runtime's
 * MinLevel and MaxLevel. Validate returns no entries, so this tab adds no errors.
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
    public class TyreItemParametersEdit_old : TyreItemBaseEdit
    {
        private static string Template => "Tyres/tab-tyres-parameter";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private VisualElement ContainerParametersElement { get; set; }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TyreParametersEdit", item).LineBreaks();

        public TyreItemParametersEdit_old(VisualElement root, VisualElement container, DisplayTyreCompany tyre)
        {
            Panel = TemplatePrefab.CloneTree();

            ContainerParametersElement = Panel.Q<VisualElement>("tab-engine-parameter-lines");
            // Clearing removes whatever the template placed in this container before the
            // per-compound lines are added.
            ContainerParametersElement.Clear();

            // Each compound produces three lines in a row. The first is a value line showing the
            // compound key. The other two are skill lines, both labelled with the translated
            // compound name and each starting at its level cast to int.
            foreach (var (parameter, data) in tyre.CurrentProject.Parameters)
            {
                // Rank
                new ValueLineElement(ContainerParametersElement, parameter);

                // Performance
                var perfomanceLine = new SkillLineElement(ContainerParametersElement, translate($"{parameter}"))
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = (int)data.Performance,
                };

                // Wear Resistance
                var wearResistanceLine = new SkillLineElement(ContainerParametersElement, translate($"{parameter}"))
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = (int)data.WearResistance,
                };
            }

            // The panel is appended to the given container here, as the other tabs also do in
            // their constructors.
            container.Add(Panel);
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void Save()
        {

        }
    }
}
