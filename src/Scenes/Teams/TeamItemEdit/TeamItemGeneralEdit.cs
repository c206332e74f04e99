/*
 * Edits the team's name, private flag, balance and livery, and shows an image of the team car. The
 * livery is written to the team as soon as it changes and the car image is redrawn. Name, private
 * flag and balance are kept in their input elements until Save copies them to the team. Validate
 * rejects a blank name or a name already used in another team's history. Save also renames the
 * chassis project for the current year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Chassis;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemGeneralEdit : TeamItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Teams/tab-teams-general";
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = UnityEngine.Resources.Load<VisualTreeAsset>(Template));
        private DisplayTeam Team { get; set; }
        private InputLineElement Name { get; set; }

        private enum Elements
        {
            Name,
            IsPrivate,
            Balance,
            Car,
            Livery
        }

        /// <summary>
        /// Labels come from the "TeamGeneralEdit" phrase group, keyed by the Elements member name.
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamGeneralEdit", item).LineBreaks();

        private CheckboxLineElement IsPrivate { get; set; }
        private IntegerInputLineElement Balance { get; set; }
        private DropdownLineElement<int> Livery { get; set; }
        private TeamCarImage TeamCarImage { get; set; }

        public TeamItemGeneralEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;

            Panel = TemplatePrefab.CloneTree();
            VisualElement generalContent = Panel.Q<VisualElement>("tab-teams-general");

            Name = new InputLineElement(generalContent, translate(Elements.Name.ToString())) { Value = Team.Name };
            IsPrivate = new CheckboxLineElement(generalContent, translate(Elements.IsPrivate.ToString())) { Value = Team.IsPrivate };
            // The bounds cover the whole int range, so a negative balance is allowed.
            Balance = new IntegerInputLineElement(generalContent, translate(Elements.Balance.ToString())) { Value = Team.Balance, MinValue = int.MinValue, MaxValue = int.MaxValue };
            Livery = new DropdownLineElement<int>(generalContent, translate(Elements.Livery.ToString()));
            // Each livery number offered for the team's car model is used as both the value and
            // its label.
            Livery.AddValues(CarModel.CarHelper.Liveries(Team.CarModelHistory.CarModel).Select(item => new Tuple<int, string>(item, item.ToString())).ToList());
            Livery.Value = Team.CarModelHistory.Livery;
            TeamCarImage = new TeamCarImage(root, generalContent, team);
            TeamCarImage.UpdateImage();

            Livery.ValueChange += () =>
            {
                Team.CarModelHistory.Livery = Livery.Value;
                TeamCarImage.UpdateImage();
            };

            container.Add(Panel);
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>
            {
                new Tuple<string, BaseElement, string>(
                    nameof(Name), Name,
                    string.IsNullOrWhiteSpace(Name.Value) ? "The name cannot be empty" :
                    App.memory.AllTeams.Any(item => item.Id != Team.Id && item.TeamHistories.Any(it=>it.Name==Name.Value)) ? "The name of the team must be unique" : null)
            };
        }

        public override void SetActiveEvent()
        {
            // Redraws the car image whenever this tab becomes active.
            TeamCarImage.UpdateImage();
        }

        public override void Save()
        {
            Team.Name = Name.Value;
            Team.IsPrivate = IsPrivate.Value;
            
            DisplayChassisProject chassisProject = Team.ChassisProjects.LastOrDefault(item => item.Year == App.memory.Date.Year);
            // The project name is the first three characters of the team name followed by "1", for
            // example "Ferrari" becomes "Fer1" and "AB" becomes "AB1"; it is left alone when there
            // is no project for the current year.
            if (chassisProject != null) chassisProject.Name = Team.Name?[..Math.Min(3, Team.Name.Length)] + 1;
            
            Team.Balance = Balance.Value;
        }
    }
}
