/*
 * Loads the scene stored on the notification unchanged; used for any type without a registered
 * action.
 */
using Helpers;

namespace Models.Notifications.Actions
{
    public class DefaultNotificationAction : BaseNotificationAction
    {
        public override void Run()
        {
            App.runtime.SceneNavigation.LoadScene(Scene);
        }
    }
}
