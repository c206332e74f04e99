/*
 * Maps notification types to constructors of action classes. Registering must run before Create
 * for the build types to get their own actions, otherwise every type gets a
 * DefaultNotificationAction.
 */
using System;
using System.Collections.Generic;
using Helpers;
using Models.Notifications.Actions;


namespace Models.Notifications
{
    public static class NotificationActionFactory
    {
        private static readonly Dictionary<NotificationType, Func<Dictionary<int, NotificationState>, SceneObject, BaseNotificationAction>> Registry =
            new Dictionary<NotificationType, Func<Dictionary<int, NotificationState>, SceneObject, BaseNotificationAction>>();

        public static BaseNotificationAction Create(NotificationType name,
            Dictionary<int, NotificationState> states, SceneObject scene)
        {
            // Unregistered types fall back to a DefaultNotificationAction carrying the same scene
            // and states.
            if (!Registry.TryGetValue(name, out var notificationAction))
            {
                return new DefaultNotificationAction()
                {
                    Scene = scene,
                    States = states
                };
            }

            return notificationAction(states, scene);
        }

        /// <summary>
        /// An already registered type is left unchanged, so calling Registering more than once adds
        /// nothing.
        /// </summary>
        private static void Add<T>(NotificationType name) where T : BaseNotificationAction, new()
        {
            if (Registry.ContainsKey(name))
                return;

            // The stored lambda builds a new action instance on each Create call.
            Registry.Add(name, (states, scene) => new T()
            {
                Scene = scene,
                States = states
            });
        }

        public static void Registering()
        {
            Add<BuildBaseNotificationAction>(NotificationType.Build);
            Add<BuildUpgradeBaseNotificationAction>(NotificationType.BuildUpgrade);
        }

    }
}
