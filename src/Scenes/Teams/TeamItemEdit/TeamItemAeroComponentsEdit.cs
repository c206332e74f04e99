/*
 * Builds the aero components tab of the team editor. The constructor clones a UXML template loaded
 * from Resources, fills its lines container with one TeamItemAeroComponentsElement for each of the
 * team's aero component projects, and appends the panel to the given container. Validate returns
 * an empty list, and SetActiveEvent and Save are empty, so this class adds no errors and stores
 * nothing itself.
 */
using System;
using System.Collections.Generic;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemAeroComponentsEditContent;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemAeroComponentsEdit : TeamItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/tab-teams-aero-components";
        
        /// <summary>
        /// The template is loaded on first access and cached in the field, so later clones reuse
        /// the same asset.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private Models.Team.DisplayTeam Team { get; set; }

        public TeamItemAeroComponentsEdit(VisualElement root, VisualElement container, Models.Team.DisplayTeam team)
        {
            Team = team;
            
            Panel = TemplatePrefab.CloneTree();
            var projectContent = Panel.Q<VisualElement>("tab-teams-suppliers__lines");

            UpdateAeroComponentProjects(root, projectContent);
            
            container.Add(Panel);
        }

        private void UpdateAeroComponentProjects(VisualElement root, VisualElement projectContent)
        {
            // Clearing first means a repeated call rebuilds the rows instead of appending
            // duplicates.
            projectContent.Clear();
            foreach (var project in Team.AeroComponentProjects)
            {
                // The created element is not kept here; its constructor receives projectContent as
                // its parent.
                new TeamItemAeroComponentsElement(root, projectContent, project);
            }
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void SetActiveEvent() { }

        public override void Save() { }
    }
}
