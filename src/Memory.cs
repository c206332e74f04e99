/*
 * Holds the whole game state in one object: reference tables, people, contracts, offers, supplier
 * projects and orders, car parts, race and weekend data, and history statistics, each in a list or
 * a keyed dictionary. Every collection starts empty except Secretaries, so a new game can add
 * records without null checks. Newtonsoft JSON maps these public properties by name. The Teams
 * getter shows how records relate: TeamChampionships rows point at AllTeams entries by TeamId.
 * Teams is the only computed member; JSON skips it and each read rebuilds it.
 */
using Models;
using Models.Affects;
using Models.Bank;
using Models.Building;
using Models.Car;
using Models.Chassis;
using Models.Finance;
using Models.GameEvents;
using Models.Manager;
using Models.News;
using Models.Notifications;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.Training;
using Models.RaceEvent;
using Models.Sponsor;
using Models.Suppliers.Engine;
using Models.Suppliers.Tyre;
using Models.Team;
using Models.Team.TeamDecision;
using Models.Weekend;
using Newtonsoft.Json;
using System.Linq;
using Models.Person;
using Assets.Models.Manager;
using Assets.Models.RaceGen;
using Helpers;
using System;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using System.Collections.Generic;
using Models.AeroComponent;
using Models.Suppliers.Suspension;
using Models.Suppliers.Brakes;
using Models.Person.Expert;

/// <summary>
/// When a JSON document lacks a property, Newtonsoft leaves its initializer value in place, so such
/// a member reads as its default here rather than null.
/// </summary>
[System.Serializable]
public class Memory
{
    /// <summary>
    /// Not written to JSON because it is derived from TeamChampionships and AllTeams; saving it
    /// would write a second full copy of each listed team.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public List<Team> Teams
    {
        get
        {
            // Keeps rows for championship 1 in the current year, then maps each to its team in
            // AllTeams. With rows (champ 1, this year, team 3), (champ 2, this year, team 4) and
            // (champ 1, last year, team 5), the result is [team 3]. Order follows
            // TeamChampionships, and a team with two matching rows appears twice. First throws
            // InvalidOperationException if a TeamId has no team in AllTeams. The query reads
            // App.memory, not this instance, and builds a new list on each call, so changing the
            // returned list does not change the stored state.
            return App.memory.TeamChampionships
                .Where(item => item.ChampId == 1 && item.Year == App.memory.Date.Year)
                .Select(item => AllTeams.First(team => team.Id == item.TeamId)).ToList();
        }
    }

    /// <summary>
    /// Runtime.MyTeam wraps this id in a new DisplayTeam on every read, so a change here shows up
    /// there at once.
    /// </summary>
    public int MyTeam { get; set; } // ID команды игрока
    public Date ExpertDoubts { get; set; }
    public int TestingCarId { get; set; }
    /// <summary>
    /// Values are typed as object, so after a JSON round trip they come back as Newtonsoft's own
    /// types (JObject, long, double, string) rather than their types before saving; readers must
    /// convert them.
    /// </summary>
    public Dictionary<int, Dictionary<string, object>> GameLinks { get; set; } = new Dictionary<int, Dictionary<string, object>>();
    public DateTime StartTime { get; set; }
    public bool IsTrainingUse { get; set; } = true;

    public int ReferenceYear { get; set; }
    public Helpers.Pair<Date, bool> TeamNameChange { get; set; } = new Helpers.Pair<Date, bool>();
    public Date Date { get; set; } = new Date();
    public List<StaffTrait> Traits { get; set; } = new();
    public List<StaffTraitBonus> TraitBonuses { get; set; } = new();
    public List<Manager> Managers { get; set; } = new();
    public List<ManagerSkill> ManagerSkills { get; set; } = new();
    public List<ManagerContract> ManagerContracts { get; set; } = new();
    public List<Championship> Championships { get; set; } = new();
    public List<Team> AllTeams { get; set; } = new();
    public List<FinanceExpensesType> FinanceExpensesTypes { get; set; } = new();
    public List<FinanceRevenueType> FinanceRevenueTypes { get; set; } = new();
    public List<Finance> Finances { get; set; } = new();
    public List<BuildingType> BuildingTypes { get; set; } = new();
    public List<AffectType> AffectTypes { get; set; } = new();
    public List<TeamBuilding> TeamBuildings { get; set; } = new();
    public List<TeamChampionship> TeamChampionships { get; set; } = new();
    public List<Nation> Nations { get; set; } = new();
    public List<Skill> Skills { get; set; } = new();
    public List<Staff> Staffs { get; set; } = new();
    public List<StaffRole> StaffRoles { get; set; } = new();
    public List<StaffSkill> StaffSkills { get; set; } = new();
    public List<StaffContract> StaffContracts { get; set; } = new();
    public List<StaffOffer> StaffOffers { get; set; } = new();
    /// <summary>
    /// The Team* offer lists in this class hold the same types as the matching general lists but
    /// are separate collections, so an offer added to one is not seen in the other.
    /// </summary>
    public List<StaffOffer> TeamStaffOffers { get; set; } = new();
    public List<Driver> Drivers { get; set; } = new();
    public List<DriverStat> DriverStats { get; set; } = new();
    public List<ExternalDriverStat> ExternalDriverStats { get; set; } = new();
    public List<DriverSkill> DriverSkills { get; set; } = new();
    public List<DriverContract> DriverContracts { get; set; } = new();
    public List<DriverOffer> DriverOffers { get; set; } = new();
    public List<DriverOffer> TeamDriverOffers { get; set; } = new();
    public List<DriverChampionship> DriverChampionships { get; set; } = new();
    public List<EngineCompany> EngineCompanies { get; set; } = new();
    public List<EngineProject> EngineLevels { get; set; } = new();
    public List<EngineContract> EngineContracts { get; set; } = new();
    public List<EngineOffer> EngineOffers { get; set; } = new();
    public List<EngineOffer> TeamEngineOffers { get; set; } = new();
    public List<EngineOrder> EngineOrders { get; set; } = new();
    public List<TyreCompany> TyreCompanies { get; set; } = new();
    public List<TyreOffer> TyreOffers { get; set; } = new();
    public List<TyreContract> TyreContracts { get; set; } = new();
    public List<Track> Tracks { get; set; } = new();
    public List<RaceEvent> RaceEvents { get; set; } = new();
    public List<RaceResult> RaceResults { get; set; } = new();
    public List<GameEvent> GameEvents { get; set; } = new();
    public List<News> Newses { get; set; } = new();
    public List<Sponsor> Sponsors { get; set; } = new();
    public List<SponsorOffer> SponsorOffers { get; set; } = new();
    public List<SponsorContract> SponsorContracts { get; set; } = new();
    public List<SponsorPlace> SponsorPlaces { get; set; } = new();
    public List<BrakesCompany> BrakesCompanies { get; set; } = new();
    public List<BrakesContract> BrakesContracts { get; set; } = new();
    public List<BrakesOffer> BrakesOffers { get; set; } = new();
    public List<BrakesOffer> TeamBrakesOffers { get; set; } = new();
    public List<BrakesOrder> BrakesOrders { get; set; } = new();
    public List<IContract> Contracts { get; set; } = new();

    public List<SuspensionCompany> SuspensionCompanies { get; set; } = new();
    public List<SuspensionContract> SuspensionContracts { get; set; } = new();
    public List<SuspensionOffer> SuspensionOffers { get; set; } = new();
    public List<SuspensionOffer> TeamSuspensionOffers { get; set; } = new();
    public List<SuspensionOrder> SuspensionOrders { get; set; } = new();

    public List<GearboxCompany> GearboxCompanies { get; set; } = new();
    public List<GearboxContract> GearboxContracts { get; set; } = new();
    public List<GearboxOffer> GearboxOffers { get; set; } = new();
    public List<GearboxOffer> TeamGearboxOffers { get; set; } = new();
    public List<GearboxOrder> GearboxOrders { get; set; } = new();

    public List<HydraulicsCompany> HydraulicsCompanies { get; set; } = new();
    public List<HydraulicsContract> HydraulicsContracts { get; set; } = new();
    public List<HydraulicsOffer> HydraulicsOffers { get; set; } = new();
    public List<HydraulicsOffer> TeamHydraulicsOffers { get; set; } = new();
    public List<HydraulicsOrder> HydraulicsOrders { get; set; } = new();
    public List<Expert> Experts { get; set; } = new List<Expert>();   
    public List<TrainingProgram> Programs { get; set; } = new();
    public List<TrainingProgramSettings> ProgramComponentsWear { get; set; } = new List<TrainingProgramSettings>();
    
    public Dictionary<string, PointsSystemHelper.PointsHelper> PointsSystem { get; set; } = new Dictionary<string, PointsSystemHelper.PointsHelper>();
    /// <summary>
    /// Engine, brakes, suspension, gearbox, hydraulics and aero bans share one shape: two integer
    /// keys, then a string key, mapping to an integer. Inner levels exist only once something
    /// creates them, so reading through the indexer throws KeyNotFoundException when a key is
    /// missing at any level; TryGetValue avoids that.
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> EngineBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> BrakesBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> SuspensionBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> GearboxBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> HydraulicsBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<int, Dictionary<int, Dictionary<string, int>>> AeroComponentsBanned { get; set; } = new Dictionary<int, Dictionary<int, Dictionary<string, int>>> { };
    public Dictionary<RandomPresetValues, int> RandomPresetValues { get; set; } = new Dictionary<RandomPresetValues, int>();

    public List<BankOffer> BankOffers { get; set; } = new List<BankOffer>();
    public List<BankContract> BankContracts { get; set; } = new List<BankContract>();
    public List<Car> Cars { get; set; } = new List<Car>();
    public List<AeroComponentType> AeroComponentTypes { get; set; } = new List<AeroComponentType>();
    public List<AeroComponentProject> AeroComponentProjects { get; set; } = new List<AeroComponentProject>();
    public List<AeroComponentOrder> AeroComponentOrders { get; set; } = new List<AeroComponentOrder>();
    public List<CarAeroComponent> CarAeroComponents { get; set; } = new List<CarAeroComponent>();
    public List<BrakesProject> BrakesProjects { get; set; } = new List<BrakesProject>();
    public List<GearboxProject> GearboxProjects { get; set; } = new List<GearboxProject>();
    public List<HydraulicsProject> HydraulicsProjects { get; set; } = new List<HydraulicsProject>();
    public List<SuspensionProject> SuspensionProjects { get; set; } = new List<SuspensionProject>();
    public List<TyreProject> TyreProjects { get; set; } = new List<TyreProject>();
    public List<CarEngine> CarEngines { get; set; } = new List<CarEngine>();
    public List<CarTyre> CarTyres { get; set; } = new List<CarTyre>();
    public List<CarBrakes> CarBrakes { get; set; } = new List<CarBrakes>();
    public List<CarGearbox> CarGearboxes { get; set; } = new List<CarGearbox>();
    public List<CarHydraulics> CarHydraulics { get; set; } = new List<CarHydraulics>();
    public List<CarSuspension> CarSuspensions { get; set; } = new List<CarSuspension>();
    public Conditions Conditions { get; set; } = new Conditions();
    public List<ChassisProject> ChassisProjects { get; set; } = new List<ChassisProject>();
    public List<ChassisOrder> ChassisOrders { get; set; } = new List<ChassisOrder>();
    public List<CarChassis> CarChassis { get; set; } = new List<CarChassis>();
    public bool ShowModal { get; set; } = true;
    /// <summary>
    /// Keyed by integer, then by string, to an integer; missing keys follow the same indexer rules
    /// as the ban tables.
    /// </summary>
    public Dictionary<int, Dictionary<string, int>> Faces { get; set; } = new Dictionary<int, Dictionary<string, int>>();
    public Dictionary<string, List<string>> PersonNames { get; set; } = new();
    public Dictionary<string, List<string>> PersonSurnames { get; set; } = new();
    /// <summary>
    /// TireCoeffs and TyreCoeffs below are separate tables keyed by the same TyresType but with
    /// different value types (TireCoeff and TyreCoeff); filling one does not fill the other.
    /// </summary>
    public Dictionary<TyresType, TireCoeff> TireCoeffs { get; set; } = new();
    public List<Notification> Notifications { get; set; } = new();
    /// <summary>
    /// A Section with no entry has no stored flag; indexer reads throw for it, so callers must
    /// decide what a missing key means.
    /// </summary>
    public Dictionary<Section, bool> UITipsActive { get; set; } = new Dictionary<Section, bool>();

    /// <summary>
    /// The only collection that starts with content: id 1 is present even before any load.
    /// </summary>
    public Dictionary<int, string> Secretaries { get; set; } = new Dictionary<int, string>
    {
        { 1, "Catherine" },
    };

    public List<RaceOrdersCost> RaceOrdersCosts { get; set; } = new List<RaceOrdersCost>();
    public List<RaceOrder> RaceOrders { get; set; } = new List<RaceOrder>();
    public List<RaceOrderCostByBonusType> RaceOrderCostByBonusTypes { get; set; } = new List<RaceOrderCostByBonusType>();
    public List<RaceTeamOrder> RaceTeamOrders { get; set; } = new List<RaceTeamOrder>();
    public List<RaceTeamOrderBonus> RaceTeamOrdersBonuses { get; set; } = new List<RaceTeamOrderBonus>();

    public Dictionary<TyresType, TyreCoeff> TyreCoeffs { get; set; } = new();
    /// <summary>
    /// A string-to-list table that is separate from Runtime.ReputationCompare, which is a
    /// ReputationCompare object of its own.
    /// </summary>
    public Dictionary<string, List<string>> ReputationCompare { get; set; } = new Dictionary<string, List<string>>();

    public List<DriverOpinion> DriverOpinions { get; set; } = new List<DriverOpinion>();
    public List<TeamDecision> TeamDecisions { get; set; } = new List<TeamDecision>();
    public List<DriverTalentCondition> DriverTalentConditions { get; set; } = new List<DriverTalentCondition>();

    public List<Weekend> Weekends { get; set; } = new List<Weekend>();

    /// <summary>
    /// Each integer key maps to a list of duels; a key must be added before anything can be
    /// appended to its list.
    /// </summary>
    public Dictionary<int, List<WeekendQualifyDuel>> WeekendQualifyDuels { get; set; } =
        new Dictionary<int, List<WeekendQualifyDuel>>();

    /// <summary>
    /// Team history and season stats are keyed by string, while the driver versions below are keyed
    /// by integer, so the two sides are looked up differently.
    /// </summary>
    public Dictionary<string, Dictionary<int, HistoryStat>> TeamHistoryStats { get; set; } = new Dictionary<string, Dictionary<int, HistoryStat>>();
    public Dictionary<int, Dictionary<int, HistoryStat>> DriverHistoryStats { get; set; } = new Dictionary<int, Dictionary<int, HistoryStat>>();
    public Dictionary<int, List<SeasonStat>> DriverSeasonStats { get; set; } = new Dictionary<int, List<SeasonStat>>();
    public Dictionary<string, List<SeasonStat>> TeamSeasonStats { get; set; } = new Dictionary<string, List<SeasonStat>>();
    /// <summary>
    /// Three levels: two integer keys, then a SalaryCapSlotRole, mapping to a double amount.
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<SalaryCapSlotRole, double>>> TeamSalaryCap { get; set; } =
        new Dictionary<int, Dictionary<int, Dictionary<SalaryCapSlotRole, double>>>();
    /// <summary>
    /// Starts at 1.0 for a new game; a loaded save that contains this value replaces it.
    /// </summary>
    public double RetireCoeff { get; set; } = 1.0;
}
