/*
 * Common-setting enums, each with a single member: auto-save, day generation and two toggles.
 */
namespace GameSettings.CommonSettings
{
    public enum AutoSaveCount { One }

    public enum AutoSaveInterval { FourWeek }

    public enum DayGenerationInterval { Week }

    public enum HidePreRaceScreen { No }

    public enum DisableRaceOrders { No }
}
