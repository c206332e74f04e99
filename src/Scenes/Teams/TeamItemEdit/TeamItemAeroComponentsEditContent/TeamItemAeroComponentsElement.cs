/*
 * Builds one editable row for an aero component project and appends it to the given container. The
 * row shows the project's name and a skill-line control bounded by the runtime minimum and maximum
 * levels. Changing that control writes the new value straight back into the project's Level.
 */
using Models.AeroComponent;
using Scenes.Elements;
using System;
using ExtUI;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemAeroComponentsEditContent
{
    public class TeamItemAeroComponentsElement
    {
        private VisualTreeAsset templatePrefab;
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamSupplierEdit", item).LineBreaks();

        private static string Template => "Teams/line-teams-aero-component";
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        public VisualElement Panel { get; set; }
        private Label TitleElement { get; set; }
        private SkillLineElement SkillLineElement { get; set; }

        public TeamItemAeroComponentsElement(VisualElement root, VisualElement container, DisplayAeroComponentProject aeroComponentProject)
        {
            Panel = TemplatePrefab.CloneTree();

            TitleElement = Panel.Q<Label>("line-teams-suppliers-value-1");
            TitleElement.text = aeroComponentProject.Name;

            var skillsContainer = Panel.Q<VisualElement>("line-teams-pilots");
            // The skill line gets an empty label, since the title label above already shows the
            // name, and starts at the project's current level.
            SkillLineElement = new SkillLineElement(skillsContainer, "") { MinValue = App.runtime.MinLevel, MaxValue = App.runtime.MaxLevel, Value = aeroComponentProject.Level };
            // The new level is written straight onto the display model, with no separate save step
            // inside this class.
            SkillLineElement.ValueChange += value => aeroComponentProject.Level = value;

            container.Add(Panel);
        }
    }
}
