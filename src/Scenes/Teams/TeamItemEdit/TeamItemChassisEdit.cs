/*
 * Shows the team's chassis project for the current in-game year through one
 * TeamItemChassisElement. That element holds the edits, and Save passes them on by calling its
 * Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Chassis;
using Models.Team;
using Newtonsoft.Json;
using Scenes.Elements;
using UnityEngine.UIElements;
using static Helpers.LangHelper;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemChassisEdit : TeamItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/tab-teams-chassis";
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        private DisplayTeam Team { get; set; }
        private TeamItemChassisEditContent.TeamItemChassisElement ChassisElement { get; set; }

        public TeamItemChassisEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;

            Panel = TemplatePrefab.CloneTree();
            // The container is looked up under the name "tab-teams-suppliers" inside the chassis
            // template.
            VisualElement chassisContent = Panel.Q<VisualElement>("tab-teams-suppliers");
            UpdateChassisProject(root, chassisContent);

            container.Add(Panel);
        }

        private void UpdateChassisProject(VisualElement root, VisualElement chassisContent)
        {
            chassisContent.Clear();
            // Last throws InvalidOperationException if the team has no chassis project whose Year
            // equals App.memory.Date.Year; when there are several, the last one is used.
            DisplayChassisProject chassisProject = Team.ChassisProjects.Last(item => item.Year == App.memory.Date.Year);
            ChassisElement = new TeamItemChassisEditContent.TeamItemChassisElement(root, chassisContent, chassisProject);
        }

        public override List<Tuple<string, BaseElement, string>> Validate() => new List<Tuple<string, BaseElement, string>>();

        public override void SetActiveEvent() { }

        public override void Save()
        {
            ChassisElement.Save();
        }
    }
}
