/*
 * Team enums and preference classes, then team decision enums for type, duration, bonus, progress
 * and status.
 */
namespace Models.Team
{
    /// <summary>
    /// The Chassis values name efficiency types once the Chassis prefix is removed, as
    /// ChassisHelper.GetValues does.
    /// </summary>
    public enum DevelopmentMachinePreferences { None, ChassisFastCorners, ChassisSlowCorners, ChassisDownforce, EarlySwitchingNextSeasonCar }

    public enum ConstructionStatus { Done }

    public enum WindTunnelResearchType { }

    public class TeamPolicy
    {
    }

    public class DriverContractPreferences
    {
    }

    public class BuildingPreferences
    {
    }

    public class PersonnelPolicyPreferences
    {
    }
}

namespace Models.Team.TeamDecision
{
    public enum ActiveTeamDecisionType { Default, SolveDriverConflict }

    public enum TeamDecisionType { Temporary }

    public enum TeamDecisionDurationType { Week, Race, Season }

    public enum TeamDecisionBonusType { }

    public enum TeamDecisionProgressType { None, Active, Reload, TemporaryActive }

    public enum TeamDecisionStatusType { None, Active }
}
