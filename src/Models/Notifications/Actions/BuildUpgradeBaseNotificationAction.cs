/*
 * Handles building upgrade notifications by opening the Office scene on the Facilities tab,
 * preselecting the lowest-Position building type currently marked ShowNow.
 */
using System.Linq;
using Helpers;
using Models.Building;

namespace Models.Notifications.Actions
{
    public class BuildUpgradeBaseNotificationAction : BaseNotificationAction
    {
        public override void Run()
        {
            // With no ShowNow state FirstOrDefault yields null, so no sub tab is selected.
            var buildingType = States.Where(item => item.Value == NotificationState.ShowNow)
                .Select(item => new DisplayBuildingType(item.Key)).OrderBy(item => item.Position)
                .FirstOrDefault();

            App.runtime.SceneNavigation.LoadScene(new SceneObject
            {
                Name = "Office",
                ActiveTab = OfficeScreenTabs.Facilities,
                ActiveSubTab = buildingType?.Id
            });
        }
    }

}
