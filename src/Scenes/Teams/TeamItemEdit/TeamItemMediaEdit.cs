/*
 * Builds the media tab of the team editor: it clones a template and creates four logo editors,
 * colored and plain in small and large sizes, a car image and a set of color selectors. The
 * selectors are two fixed oval colors plus one per entry in the car model's color table, each of
 * the latter tied to the shader property ID of its name. Any color change applies that color to
 * the team and redraws the car image, which is also redrawn each time the tab is activated. Save
 * commits only the four logos.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ExtUI;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent;
using UnityEngine;
using UnityEngine.UIElements;
using Image = UnityEngine.UIElements.Image;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemMediaEdit : TeamItemBaseEdit
    {
        private enum Elements
        {
            Name,
            Balance,
            Car,
            Livery
        }

        static string Template => "Teams/tab-teams-media";
        private VisualTreeAsset templatePrefab;
        /// <summary>
        /// Loads the template from Resources on first access and then reuses it.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private DisplayTeam Team { get; set; }

        private TeamLogoSmall ColoredTeamLogoSmall { get; set; }
        private TeamLogoSmall TeamLogoSmall { get; set; }
        private TeamLogoLarge ColoredTeamLogoLarge { get; set; }
        private TeamLogoLarge TeamLogoLarge { get; set; }

        private TeamCarImage TeamCarImage { get; set; }

        private Dictionary<string, TeamColorSelection> Colors { get; set; }

        public TeamItemMediaEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;

            Panel = TemplatePrefab.CloneTree();
            var tabTeamsMedia = Panel.Q<VisualElement>("tab-teams-media");

            ColoredTeamLogoSmall = new TeamLogoSmall(tabTeamsMedia, team, true);
            TeamLogoSmall = new TeamLogoSmall(tabTeamsMedia, team);
            ColoredTeamLogoLarge = new TeamLogoLarge(tabTeamsMedia, team, true);
            TeamLogoLarge = new TeamLogoLarge(tabTeamsMedia, team);

            var teamCarModelHistory = team.CarModelHistory;

            // Dictionary.Add throws if the car model's color table also holds one of these two
            // keys.
            Colors = new Dictionary<string, TeamColorSelection>()
                {
                    {"CarOvalBgColor", new(root, tabTeamsMedia, team, "CarOvalBgColor")},
                    {"CarOvalTextColor", new(root, tabTeamsMedia, team, "CarOvalTextColor")}
                };

            foreach (var (key, value) in teamCarModelHistory.Colors)
            {
                Colors.Add(key, new TeamColorSelection(root, tabTeamsMedia, team, key, Shader.PropertyToID(key)));
            }
            
            TeamCarImage = new TeamCarImage(root, tabTeamsMedia, team);
            
            // Each selector gets its own handler, which applies that color and redraws the car.
            foreach (var (_, colorElement) in Colors)
            {
                colorElement.ValueChange += eventValue =>
                {
                    colorElement.SetTeamColor();
                    TeamCarImage.UpdateImage();
                };
            }
            container.Add(Panel);
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            // An empty list means this tab has no fields to check.
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void SetActiveEvent()
        {
            // Redraws the car so it shows the current colors whenever the tab is shown.
            TeamCarImage.UpdateImage();
        }

        public override void Save()
        {
            ColoredTeamLogoSmall.SetTeamLogo();
            TeamLogoSmall.SetTeamLogo();
            ColoredTeamLogoLarge.SetTeamLogo();
            TeamLogoLarge.SetTeamLogo();
        }
    }
}
