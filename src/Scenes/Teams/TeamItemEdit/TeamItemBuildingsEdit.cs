/*
 * Shows one row per building type known to the game and lets the user raise or lower the team's
 * level for each. Initialize matches the team's existing buildings to the types by LangCode and
 * wires each row's minus, plus and staff events to the handlers below. A click on plus for a type
 * the team lacks first stores a new TeamBuilding and then rebuilds the rows. Level and staff
 * changes are written straight onto the DisplayTeamBuilding objects as they happen, so Validate
 * and Save have nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Building;
using Models.Team;
using Scenes.Elements;
using UnityEngine.UIElements;
using static Models.Building.DisplayBuildingType;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemBuildingsEdit : TeamItemBaseEdit
    {
        /// <summary>
        /// Filled on first use of TemplatePrefab and then reused.
        /// </summary>
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/tab-teams-facilities";
        private VisualTreeAsset TemplatePrefab
            => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));

        private DisplayTeam Team { get; set; }

        public TeamItemBuildingsEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;

            Panel = TemplatePrefab.CloneTree();
            VisualElement content = Panel.Q<VisualElement>("tab-teams-facilities");
            Initialize(root, content);

            container.Add(Panel);
        }

        /// <summary>
        /// Rebuilds every row from scratch; it is called once from the constructor and again after
        /// a new building is created, so the rows pick up the new record.
        /// </summary>
        private void Initialize(VisualElement root, VisualElement content)
        {
            content.Clear();

            // Keyed by LangCode so each building type can find the team's building of that type;
            // ToDictionary throws if two of the team's buildings share a LangCode.
            Dictionary<string, DisplayTeamBuilding> teamBuildings = Team.Buildings.ToDictionary(item => item.Type.LangCode, item => item);
            List<DisplayBuildingType> buildingTypes = App.memory.BuildingTypes.Select(item => new DisplayBuildingType(item.Id)).ToList();

            foreach (DisplayBuildingType buildingType in buildingTypes)
            {
                // building stays null when the team has no building of this type; the row is still
                // shown, and plus is the only button that acts on it.
                teamBuildings.TryGetValue(buildingType.LangCode, out DisplayTeamBuilding building);
                TeamItemBuildingsEditContent.TeamBuildingElement teamBuilding = new TeamItemBuildingsEditContent.TeamBuildingElement(root, content, buildingType, building);
                // The lambdas capture this loop's building, so a record created later in
                // OnPlusClick is not seen by them; the rebuild in OnPlusClick creates rows bound
                // to it.
                teamBuilding.MinusClick += () => OnMinusClick(root, content, building, buildingType);
                teamBuilding.PlusClick += () => OnPlusClick(root, content, building, buildingType);
                teamBuilding.StaffChange = (staffType, value) => StaffChange(building, buildingType, staffType, value);
            }

            Helpers.LangHelper.TranslateUIToolkitText(content);
        }

        /// <summary>
        /// Sets the count for one of the four staff grades on the building; any other StaffType
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private void StaffChange(DisplayTeamBuilding building, DisplayBuildingType buildingType,
            TeamItemBuildingsEditContent.TeamBuildingElement.StaffType staffType,
            int value)
        {
            switch (staffType)
            {
                case TeamItemBuildingsEditContent.TeamBuildingElement.StaffType.Top:
                    building.Staffs.Top.Count = value;
                    break;
                case TeamItemBuildingsEditContent.TeamBuildingElement.StaffType.Expert:
                    building.Staffs.Expert.Count = value;
                    break;
                case TeamItemBuildingsEditContent.TeamBuildingElement.StaffType.Ordinary:
                    building.Staffs.Ordinary.Count = value;
                    break;
                case TeamItemBuildingsEditContent.TeamBuildingElement.StaffType.Trainer:
                    building.Staffs.Trainer.Count = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(staffType), staffType, null);
            }
        }

        private void OnPlusClick(VisualElement root, VisualElement content, DisplayTeamBuilding building, DisplayBuildingType buildingType)
        {
            // Remembered before building is replaced below, because only a newly created building
            // needs the rows rebuilt.
            bool initialize = building == null;

            if (building == null)
            {
                // The id is read before the add, and the display wrapper is created from it, so
                // the code relies on AddWithAutoId assigning this same id.
                int id = App.memory.TeamBuildings.GetId();
                App.memory.TeamBuildings.AddWithAutoId(new TeamBuilding
                {
                    TeamId = Team.Id,
                    BuildingTypeId = buildingType.Id,
                    Level = 0,
                    Staffs = new BuildingStaffs(),
                    ConstructionStatus = ConstructionStatus.Done,
                    IsClose = false
                });
                building = new DisplayTeamBuilding(id);
            }

            // The level cannot go past App.runtime.BuildMaxLevel; the check runs after any new
            // record has been stored.
            if (building.Level >= App.runtime.BuildMaxLevel) return;

            // A new building starts at level 0, so its first plus click leaves it at level 1.
            building.Level += 1;
            if (initialize) Initialize(root, content);
        }

        private void OnMinusClick(VisualElement root, VisualElement content, DisplayTeamBuilding building, DisplayBuildingType buildingType)
        {
            // Does nothing for a type the team lacks or when the level is already at the type's
            // MinLevel; for example MinLevel 1 and Level 1 stay at 1.
            if (building == null || building.Level <= buildingType.MinLevel) return;

            building.Level -= 1;
        }

        public override List<Tuple<string, BaseElement, string>> Validate() => new List<Tuple<string, BaseElement, string>>();

        public override void SetActiveEvent() { }

        public override void Save()
        {
        }
    }
}
