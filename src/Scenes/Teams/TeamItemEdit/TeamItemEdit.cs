/*
 * Builds the tabbed team editor: one tab per TabTypes value, in enum order, with shared Save and
 * Cancel buttons. When the team's championship is not playable, or is null, only General, Media
 * and Drivers are created. On Save every created tab is validated first, and the tabs' Save
 * methods run only when no tab reports an error. SaveClicked fires after that, so listeners see
 * the saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Team;
using Scenes.Elements;
using Scenes.Elements.Tab;
using Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemEdit
    {
        /// <summary>
        /// Вкладки
        /// </summary>
        private enum TabTypes
        {
            General,
            Media,
            Buildings,
            Manager,
            Drivers,
            Staffs,
            Suppliers,
            AeroComponents,
            Chassis,
            Sponsors
        }
        
        /// <summary>
        /// Tab titles come from the "TeamEdit" phrase group, keyed by the enum member name.
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamEdit", item).LineBreaks();

        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }
        
        public TeamItemEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            TabTypes[] tabTypes = ((TabTypes[])Enum.GetValues(typeof(TabTypes)));

            TabContainer tabContainer = new TabContainer(container);
            // A null Championship counts as not playable.
            bool isChampionship = team.Championship?.Playable ?? false;
            
            List<TeamItemBaseEdit> tabs = new List<TeamItemBaseEdit>();
            
            foreach (TabTypes tabType in tabTypes)
            {
                TeamItemBaseEdit tabLine = tabType switch
                {
                    TabTypes.General => new TeamItemGeneralEdit(root, container, team),
                    TabTypes.Media => new TeamItemMediaEdit(root, container, team),
                    TabTypes.Buildings => isChampionship ? new TeamItemBuildingsEdit(root, container, team) : null,
                    TabTypes.Manager => isChampionship ? new TeamItemManagerEdit(root, container, team) : null,
                    TabTypes.Drivers => new TeamItemDriversEdit(root, container, team),
                    TabTypes.Staffs => isChampionship ? new TeamItemStaffsEdit(root, container, team) : null,
                    TabTypes.Suppliers => isChampionship ? new TeamItemSuppliersEdit(root, container, team) : null,
                    TabTypes.AeroComponents => isChampionship ? new TeamItemAeroComponentsEdit(root, container, team) : null,
                    TabTypes.Chassis => isChampionship ? new TeamItemChassisEdit(root, container, team) : null,
                    TabTypes.Sponsors => isChampionship ? new TeamItemSponsorsEdit(root, container, team) : null,
                    _ => null
                };

                // A null result means the tab is not shown and takes no part in validation or
                // saving.
                if (tabLine == null) continue;

                tabs.Add(tabLine);
                tabLine.Panel.TranslateUIToolkitText();
                Tab tab = tabContainer.AddTab(translate(tabType.ToString()), tabLine.Panel);
                // Each tab's SetActiveEvent runs when the tab is clicked, so a tab can refresh
                // itself when it is shown.
                tab.Clicked += tabLine.SetActiveEvent;
            }

            TabBottomButtons tabBottomButtons = new TabBottomButtons(container);
            tabBottomButtons.SaveClicked += () =>
            {
                List<Tuple<string, BaseElement, string>> errorItems = tabs.SelectMany(item => item.Validate()).ToList();
                // Every item is passed to SetError, including those with a null error, so each
                // element receives its current result.
                foreach ((string name, BaseElement element, string error) in errorItems) element.SetError(name, error);

                // An error is a non-blank third value; for example, an empty team name yields "The
                // name cannot be empty" and blocks the save.
                bool ok = errorItems.All(item => string.IsNullOrWhiteSpace(item.Item3));
                if (!ok) return;

                // Runs in tab order, after all validation has passed.
                foreach (TeamItemBaseEdit item in tabs)
                    item.Save();
                SaveClicked?.Invoke();
            };
            tabBottomButtons.CancelClicked += () => CancelClicked?.Invoke();
        }
    }
}
