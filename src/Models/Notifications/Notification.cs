/*
 * Stored notification whose Action is rebuilt through the factory on each read. Action and IsShow
 * are excluded from JSON, so only the type, states, scene and position are saved.
 */
using Helpers;
using Models.Notifications.Actions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Notifications
{
    public class Notification
    {
        public NotificationType Type { get; set; }
        public Dictionary<int, NotificationState> States { get; set; }

        public SceneObject Scene { get; set; }

        [JsonIgnore]
        public BaseNotificationAction Action => NotificationActionFactory.Create(Type, States, Scene);

        public int? Position { get; set; }

        [JsonIgnore]
        public bool IsShow => States.Any(item => item.Value == NotificationState.ShowNow);
    }
}
