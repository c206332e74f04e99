/*
 * Base for actions run when a notification is opened; the factory fills Scene and States before
 * Run is called.
 */
using Helpers;
using System.Collections.Generic;
using Models.Notifications.Actions;

namespace Models.Notifications.Actions
{
    public abstract class BaseNotificationAction
    {
        public SceneObject Scene { get; set; }
        public Dictionary<int, NotificationState> States { get; set; }
        public abstract void Run();
    }
}
