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
            VisualElement suppliersContent = Panel.Q<VisualElement>("tab-teams-suppliers");
            UpdateSupplierContracts(root, suppliersContent);

            container.Add(Panel);
        }

        private void UpdateSupplierContracts(VisualElement root, VisualElement contractContent)
        {
            contractContent.Clear();
            DisplayChassisProject chassisProject = Team.ChassisProjects.Last(item => item.Year == App.memory.Date.Year);
            ChassisElement = new TeamItemChassisEditContent.TeamItemChassisElement(root, contractContent, chassisProject);
        }

        public override List<Tuple<string, BaseElement, string>> Validate() => new List<Tuple<string, BaseElement, string>>();

        public override void SetActiveEvent() { }

        public override void Save()
        {
            ChassisElement.Save();
        }
    }
}
