/*
 * Enums for weekend events and sessions, results, game events, news offers, notifications with
 * their office tab, and chassis stats, problems and research.
 */
namespace Models.Weekend
{
    public enum RaceEventType { Race, Test }

    public enum SessionType { }
}

namespace Models.RaceEvent
{
    public enum ResultType { Race }
}

namespace Models.GameEvents
{
    public enum GameEventType { None }
}

namespace Models.News
{
    public enum OfferTypes { }
}

namespace Models.Notifications
{
    public enum NotificationType { Build, BuildUpgrade }

    public enum NotificationState { ShowNow }

    public enum OfficeScreenTabs { Facilities }
}

namespace Models.Chassis
{
    public enum ChassisNextLevelStat { Default }

    public enum ChassisProblemState { Default }

    public enum ResearchType { None }
}
