/*
 * Presents one team, fetched by id from the in-memory game state, as seen in a chosen Year, which
 * defaults to the current game date. Plain properties read and write the underlying Team record
 * (Obj). The collection properties scan the global lists in App.memory by team Id and wrap each
 * match in a fresh Display* object built from its id, so every read re-queries and nothing is
 * cached here. Some getters write to Obj: CarModelHistory adds a current-year entry, and
 * HiringDriversInSeason adds defaults for Year. Point values are re-paired with a limit that
 * depends on the team's reputation rank at the moment of access.
 */
using Cache;
using ExtUI;
using Helpers;
using Helpers.Save;
using Models.AeroComponent;
using Models.Bank;
using Models.Building;
using Models.Car;
using Models.Chassis;
using Models.Finance;
using Models.Manager;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.Sponsor;
using Models.Suppliers.Brakes;
using Models.Suppliers.Engine;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using Models.Suppliers.Suspension;
using Models.Suppliers.Tyre;
using Models.Weekend;
using Models.Team.TeamDecision.ActiveTeamDecision;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Models.Team
{
    /// <summary>
    /// Year-scoped view of a Team: contract, history and car-model lookups use Year, while
    /// companies, orders, projects, offers and finances ignore it.
    /// </summary>
    public class DisplayTeam
    {
        /// <summary>
        /// Collection queries and logo lookups match on Id, while passthrough properties use Obj,
        /// so changing either one after construction makes the two disagree.
        /// </summary>
        public int Id { get; set; }
        public Team Obj { get; set; }

        /// <summary>
        /// A single runtime list shared by all teams, filtered by ExternalId; changes made through
        /// SetLogo are visible to every DisplayTeam with the same Id.
        /// </summary>
        private List<TeamLogoResource> TeamLogos => App.runtime.Resources.TeamsLogos;
        /// <summary>
        /// The initializer runs before the constructor body, so without a year argument the view
        /// stays on the game year at construction time.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;

        #region Constructors

        /// <summary>
        /// Obj is resolved at once through the lookup returned by Get; a null year keeps the
        /// initializer's current game year.
        /// </summary>
        public DisplayTeam(int id, int? year = default) // get from json file with date
        {
            Id = id;
            Obj = Get(id);
            if (year.HasValue)
                Year = year.Value;
        }

        /// <summary>
        /// Expression-bodied, so every access calls CacheFactory.Add with the key "Team" and
        /// App.memory.AllTeams and returns the lookup function that the constructor invokes with
        /// the id.
        /// </summary>
        private static Func<int, Team> Get => CacheFactory.Add("Team", App.memory.AllTeams);

        /// <summary>
        /// Takes the last history whose YearStart–YearEnd range contains Year; if none matches,
        /// this is null and Name dereferences it.
        /// </summary>
        public TeamHistory TeamHistory =>
            Obj.TeamHistories.LastOrDefault(item => Year.IsBetween(item.YearStart, item.YearEnd));

        /// <summary>
        /// Unlike most members, this getter keys its guarantee on the real game year, not on Year.
        /// </summary>
        public CarModelHistory CarModelHistory
        {
            get
            {
                int currentYear = App.memory.Date.Year;

                // Ensures an entry always exists for the current game year by cloning the last
                // entry as enumerated; Last throws if the dictionary is empty.
                if (!Obj.CarModelHistories.ContainsKey(currentYear))
                    Obj.CarModelHistories.Add(currentYear,
                        Obj.CarModelHistories.Select(item => item.Value).Last().Clone());

                // Fallback when Year has no entry: e.g. with current year 2024, a request for 2030
                // returns the 2024 entry, while a year before ReferenceYear reads the int.MinValue
                // entry, and the indexer throws if that key is absent.
                if (!Obj.CarModelHistories.TryGetValue(Year, out var value))
                    return Obj.CarModelHistories[
                        Year < App.memory.ReferenceYear ? int.MinValue : currentYear];

                return value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes the history entry chosen by TeamHistory for Year.
        /// </summary>
        public string Name { get => TeamHistory.Name; set => TeamHistory.Name = value; }

        public bool IsPrivate { get => Obj.IsPrivate; set => Obj.IsPrivate = value; }

        public int Level => Obj.TeamLevel;

        public int NumberSeasons => Obj.NumberSeasons;

        public string DriverUniform => Obj.DriverUniform;

        /// <summary>
        /// Size: 100, 150, 200
        /// </summary>
        public T Logo<T>(uint size = 100, bool colored = false) where T : UnityEngine.Object
        {
            // Prefers an exact match on colour mode and width, then any logo of that width: asking
            // for a coloured 150 logo when only an uncoloured 150 exists returns the uncoloured
            // one.
            var images = TeamLogos.Where(item => item.ExternalId == Id).ToList();
            var image = images.FirstOrDefault(item => item.Colored == colored && item.Width == size) ??
                        images.FirstOrDefault(item => item.Width == size);

            // Only Texture and Sprite are supported; any other T, or no matching logo, yields
            // null.
            if (typeof(T) == typeof(Texture))
                return ((Texture)image?.Texture) as T;

            if (typeof(T) == typeof(Sprite))
                return ((Sprite)image?.Texture) as T;

            return null;
        }

        /// <summary>
        /// Width (100, 150, 200)
        /// </summary>
        public void SetLogo(uint width, uint height, bool colored, Texture2D texture)

        {
            // Upsert keyed on team, width and colour mode; height is not part of the key, and an
            // existing entry keeps its old Height and gets only the new texture.
            var resource = TeamLogos.FirstOrDefault(item => item.ExternalId == Id && item.Width == width && item.Colored == colored);

            if (resource == null)
                TeamLogos.Add(
                    new TeamLogoResource
                    {
                        Width = (int)width,
                        Height = (int)height,
                        Colored = colored,
                        ExternalId = Id,
                        Texture = new SerializeTexture(texture)
                    });
            else
                resource.Texture = new SerializeTexture(texture);
        }

        /// <summary>
        /// Stored as an HTML colour string on the car model history; the getter ignores whether
        /// parsing succeeded.
        /// </summary>
        public Color Color
        {
            get
            {
                ColorUtility.TryParseHtmlString(CarModelHistory.CarOvalBgColor, out var color);
                return color;
            }
            // ToHtmlStringRGB drops alpha and omits the '#', which is added here. The write goes
            // to whichever entry CarModelHistory resolves, which may be a fallback entry when Year
            // has none.
            set => CarModelHistory.CarOvalBgColor = "#" + ColorUtility.ToHtmlStringRGB(value);
        }

        /// <summary>
        /// Same storage and parsing rules as Color, using the oval text colour string.
        /// </summary>
        public Color TextColor
        {
            get
            {
                ColorUtility.TryParseHtmlString(CarModelHistory.CarOvalTextColor, out var color);
                return color;
            }
            set => CarModelHistory.CarOvalTextColor = "#" + ColorUtility.ToHtmlStringRGB(value);
        }

        /// <summary>
        /// Rebuilt on each read: keys are shader property names turned into Unity property IDs,
        /// values are the parsed colour strings.
        /// </summary>
        public Dictionary<int, Color> Colors =>
            CarModelHistory.Colors.ToDictionary(pair => Shader.PropertyToID(pair.Key), pair =>
            {
                ColorUtility.TryParseHtmlString(pair.Value, out var color);
                return color;
            });

        public TeamPolicy TeamPolity { get => Obj.TeamPolicy; set => Obj.TeamPolicy = value; }

        /// <summary>
        /// Building levels are worth 25000 each, plus 1000 per reputation point with a floor of
        /// 1000: levels 2 and 3 with reputation 40 give 5*25000 + 40000 = 165000, and reputation 0
        /// or below adds 1000.
        /// </summary>
        public double SharePrice =>
            Buildings.Sum(item => item.Level) * 25000 +
            ((int)Reputation <= 0 ? 1000 : (int)Reputation * 1000);

        public List<Shareholder> Shareholders => Obj.Shareholders;

        /// <summary>
        /// A new wrapper over Obj.Reputation is built on each read, separate from the
        /// ParameterValue in Reputation.
        /// </summary>
        public DisplayReputation OldReputation => new DisplayReputation(Obj.Reputation, Year);
        public ParameterValue Reputation { get => Obj.NewReputation; set => Obj.NewReputation = value; }

        public string TeamReputationRank => App.runtime.ReputationCompare.GetTeamReputation(Id);

        /// <summary>
        /// Maps the reputation rank to a points cap: "Top" 200, "Weak" 50, any other string,
        /// including null, 100.
        /// </summary>
        public int PointsLimit => TeamReputationRank switch
        {
            "Top" => 200,
            "Weak" => 50,
            _ => 100
        };

        /// <summary>
        /// The rank string must be a key of the configured Sponsor/Search ranges; the range's
        /// Second value is converted to int.
        /// </summary>
        public int MaxSponsorship =>
            Convert.ToInt32(App.memory.Conditions["Sponsor"]["Search"].Ranges[TeamReputationRank].Second);

        public ParameterValue TrustLvl { get => Obj.TrustLvl; set => Obj.TrustLvl = value; }

        /// <summary>
        /// This and the seven point properties below pair the stored raw double with PointsLimit on
        /// every get and set, so a rank change alters the limit attached to points that are already
        /// stored.
        /// </summary>
        public ParameterValue AuthorityPoints
        {
            get => new ParameterValue(Obj.AuthorityPoints.ToDouble(), PointsLimit);
            set => Obj.AuthorityPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue DesignPoints
        {
            get => new ParameterValue(Obj.DesignPoints.ToDouble(), PointsLimit);
            set => Obj.DesignPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue DevelopmentPoints
        {
            get => new ParameterValue(Obj.DevelopmentPoints.ToDouble(), PointsLimit);
            set => Obj.DevelopmentPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue NegotiationPoints
        {
            get => new ParameterValue(Obj.NegotiationPoints.ToDouble(), PointsLimit);
            set => Obj.NegotiationPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue ResearchPoints
        {
            get => new ParameterValue(Obj.ResearchPoints.ToDouble(), PointsLimit);
            set => Obj.ResearchPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue OnTrackTestingPoints
        {
            get => new ParameterValue(Obj.OnTrackTestingPoints.ToDouble(), PointsLimit);
            set => Obj.OnTrackTestingPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue TyresTestingPoints
        {
            get => new ParameterValue(Obj.TyresTestingPoints.ToDouble(), PointsLimit);
            set => Obj.TyresTestingPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        public ParameterValue EngineTestingPoints
        {
            get => new ParameterValue(Obj.EngineTestingPoints.ToDouble(), PointsLimit);
            set => Obj.EngineTestingPoints = new ParameterValue(value.ToDouble(), PointsLimit);
        }

        /// <summary>
        /// Counts only shares held by managers (non-null ManagerId), each at SharePrice truncated
        /// to int: Balance 500000 plus 10 shares at 165000 gives 2150000. The arithmetic is done in
        /// int.
        /// </summary>
        public int PermittedBalanceWithShares() =>
            PermittedExpenses.Balance + Shareholders.Where(x => x.ManagerId is not null).Sum(x => x.NumberShares) *
            (int)SharePrice;

        public int Finance => Obj.Finance;

        public DisplayReputation MarketAbility => new DisplayReputation(Obj.MarketAbility, Year);

        /// <summary>
        /// Null when no team-championship record matches both Year and Id; otherwise the first
        /// match gives the championship id.
        /// </summary>
        public DisplayChampionship Championship
        {
            get
            {
                int? champId = App.memory.TeamChampionships.FirstOrDefault(item => item.Year == Year && item.TeamId == Id)?.ChampId;

                return champId == null ? null : new DisplayChampionship((int)champId, Year);

            }
        }

        /// <summary>
        /// First active manager contract whose year range covers Year, or null.
        /// </summary>
        public DisplayManagerContract MangerContract => App.memory.ManagerContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayManagerContract(item.Id)).FirstOrDefault();

        /// <summary>
        /// Lazy: each enumeration re-queries and rebuilds the wrappers, ordered by driver role and
        /// then by driver name.
        /// </summary>
        public IEnumerable<DisplayDriverContract> DriversContracts => App.memory.DriverContracts
            .Where(x => x.TeamId == Id && x.Active && Year.IsBetween(x.YearStart, x.YearEnd)).Select(x => new DisplayDriverContract(x.Id)).OrderBy(item => item.DriverRole).ThenBy(item => item.Driver.Name);

        /// <summary>
        /// Every car assigned to the team, with no year or active filter.
        /// </summary>
        public IEnumerable<DisplayCar> Cars =>
            App.memory.Cars.Where(item => item.TeamId == Id).Select(item => new DisplayCar(item.Id));

        /// <summary>
        /// Offer lists such as this one filter only on team and Active, not on Year.
        /// </summary>
        public IEnumerable<DisplayTeamDriverOffer> DriverOffers => App.memory.TeamDriverOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamDriverOffer(item.Id));

        /// <summary>
        /// Materialized, because MainStaff and other callers enumerate it.
        /// </summary>
        public IEnumerable<DisplayStaffContract> StaffContracts => App.memory.StaffContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayStaffContract(item.Id)).ToList();

        public IEnumerable<DisplayTeamStaffOffer> StaffOffers => App.memory.TeamStaffOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamStaffOffer(item.Id));

        public List<DisplaySponsorContract> SponsorContracts => App.memory.SponsorContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplaySponsorContract(item.Id)).ToList();

        public List<DisplaySponsorOffer> SponsorOffers => App.memory.SponsorOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplaySponsorOffer(item.Id)).ToList();

        /// <summary>
        /// Materialized list of all team buildings, whose levels feed SharePrice.
        /// </summary>
        public IEnumerable<DisplayTeamBuilding> Buildings => App.memory.TeamBuildings.Where(x => x.TeamId == Id)
            .Select(x => new DisplayTeamBuilding(x.Id)).ToList();

        /// <summary>
        /// Each supplier company query returns the first company whose TeamId is this team, or
        /// null.
        /// </summary>
        public DisplayBrakesCompany BrakesCompany => App.memory.BrakesCompanies.Where(item => item.TeamId == Id)
            .Select(item => new DisplayBrakesCompany(item.Id)).FirstOrDefault();

        /// <summary>
        /// Every order is wrapped before filtering, because ownership is decided by the wrapper's
        /// CarBrakes.IsOwnedTeam. Completed orders are dropped, and the three order lists below
        /// follow the same pattern.
        /// </summary>
        public IEnumerable<DisplayBrakesOrder> BrakesOrders => App.memory.BrakesOrders.Select(item => new DisplayBrakesOrder(item.Id))
            .Where(item => item.CarBrakes.IsOwnedTeam(Id) && !item.IsCompleted).ToList();

        public DisplaySuspensionCompany SuspensionCompany => App.memory.SuspensionCompanies
            .Where(item => item.TeamId == Id).Select(item => new DisplaySuspensionCompany(item.Id)).FirstOrDefault();

        public IEnumerable<DisplaySuspensionOrder> SuspensionOrders => App.memory.SuspensionOrders.Select(item => new DisplaySuspensionOrder(item.Id))
            .Where(item => item.CarSuspension.IsOwnedTeam(Id) && !item.IsCompleted).ToList();

        public DisplayGearboxCompany GearboxCompany => App.memory.GearboxCompanies.Where(item => item.TeamId == Id)
            .Select(item => new DisplayGearboxCompany(item.Id)).FirstOrDefault();

        public IEnumerable<DisplayGearboxOrder> GearboxOrders => App.memory.GearboxOrders.Select(item => new DisplayGearboxOrder(item.Id))
            .Where(item => item.CarGearbox.IsOwnedTeam(Id) && !item.IsCompleted).ToList();

        public DisplayHydraulicsCompany HydraulicsCompany => App.memory.HydraulicsCompanies.Where(item => item.TeamId == Id)
            .Select(item => new DisplayHydraulicsCompany(item.Id)).FirstOrDefault();

        public IEnumerable<DisplayHydraulicsOrder> HydraulicsOrders => App.memory.HydraulicsOrders.Select(item => new DisplayHydraulicsOrder(item.Id))
            .Where(item => item.CarHydraulics.IsOwnedTeam(Id) && !item.IsCompleted).ToList();

        /// <summary>
        /// Supplier contracts such as this one return the first active contract covering Year, or
        /// null.
        /// </summary>
        public DisplayEngineContract EngineContract => App.memory.EngineContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayEngineContract(item.Id))
            .FirstOrDefault();

        public IEnumerable<DisplayTeamEngineOffer> EngineOffers => App.memory.TeamEngineOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamEngineOffer(item.Id));

        public DisplayTyreContract TyreContract => App.memory.TyreContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayTyreContract(item.Id))
            .FirstOrDefault();

        public DisplayBrakesContract BrakesContract => App.memory.BrakesContracts
            .Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayBrakesContract(item.Id))
            .FirstOrDefault();

        public IEnumerable<DisplayTeamBrakesOffer> BrakesOffers => App.memory.TeamBrakesOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamBrakesOffer(item.Id));

        public DisplayGearboxContract GearboxContract => App.memory.GearboxContracts.Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd))
            .Select(item => new DisplayGearboxContract(item.Id)).FirstOrDefault();

        public IEnumerable<DisplayTeamGearboxOffer> GearboxOffers => App.memory.TeamGearboxOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamGearboxOffer(item.Id));

        public DisplayHydraulicsContract HydraulicsContract => App.memory.HydraulicsContracts.Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd))
            .Select(item => new DisplayHydraulicsContract(item.Id)).FirstOrDefault();

        public IEnumerable<DisplayTeamHydraulicsOffer> HydraulicsOffers => App.memory.TeamHydraulicsOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamHydraulicsOffer(item.Id));

        public DisplaySuspensionContract SuspensionContract => App.memory.SuspensionContracts.Where(item => item.TeamId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd))
            .Select(item => new DisplaySuspensionContract(item.Id)).FirstOrDefault();

        public IEnumerable<DisplayTeamSuspensionOffer> SuspensionOffers => App.memory.TeamSuspensionOffers
            .Where(item => item.TeamId == Id && item.Active).Select(item => new DisplayTeamSuspensionOffer(item.Id));

        /// <summary>
        /// Aero and chassis projects and orders are filtered only by team, with no status or year
        /// check.
        /// </summary>
        public IEnumerable<DisplayAeroComponentProject> AeroComponentProjects => App.memory.AeroComponentProjects
            .Where(item => item.TeamId == Id).Select(x => new DisplayAeroComponentProject(x.Id)).ToList();

        public IEnumerable<DisplayAeroComponentOrder> AeroComponentOrders => App.memory.AeroComponentOrders
            .Where(item => item.TeamId == Id).Select(x => new DisplayAeroComponentOrder(x.Id)).ToList();

        public IEnumerable<DisplayChassisProject> ChassisProjects => App.memory.ChassisProjects.Where(item => item.TeamId == Id)
            .Select(item => new DisplayChassisProject(item.Id)).ToList();

        public IEnumerable<DisplayChassisOrder> ChassisOrders => App.memory.ChassisOrders.Where(item => item.TeamId == Id)
            .Select(item => new DisplayChassisOrder(item.Id)).ToList();

        /// <summary>
        /// Only contracts with outstanding debt above zero are listed, regardless of year.
        /// </summary>
        public IEnumerable<DisplayBankContract> BankContracts =>
            App.memory.BankContracts.Where(item => item.TeamId == Id && item.Debt > 0).Select(item => new DisplayBankContract(item.Id));

        public int Balance { get => Obj.Balance; set => Obj.Balance = value; }
        public PermittedExpenses PermittedExpenses { get => Obj.PermittedExpenses; set => Obj.PermittedExpenses = value; }

        public IEnumerable<DisplayFinance> Finances =>
            App.memory.Finances.Where(item => item.TeamId == Id).Select(item => new DisplayFinance(item.Id));

        public DriverContractPreferences DriverContractPreferences
        { get => Obj.DriverContractPreferences; set => Obj.DriverContractPreferences = value; }

        public BuildingPreferences BuildingPreferences
        { get => Obj.BuildingPreferences; set => Obj.BuildingPreferences = value; }

        public PersonnelPolicyPreferences PersonnelPolicyPreferences
        { get => Obj.PersonnelPolicyPreferences; set => Obj.PersonnelPolicyPreferences = value; }

        public DevelopmentMachinePreferences DevelopmentMachinePreferences
        { get => Obj.DevelopmentMachinePreferences; set => Obj.DevelopmentMachinePreferences = value; }

        public FinancialCrisis FinancialCrisis { get => Obj.FinancialCrisis; set => Obj.FinancialCrisis = value; }

        public int TestTrackId { get => Obj.TestTrackId; set => Obj.TestTrackId = value; }

        /// <summary>
        /// Returns the first staff member under this team's Year contracts whose role LangCode
        /// equals the building type's MainStaffRole, or null if there is none.
        /// </summary>
        public DisplayStaff MainStaff(DisplayBuildingType buildingType) =>
            StaffContracts.Select(item => item.Staff).FirstOrDefault(item => item.StaffRole.LangCode == buildingType.MainStaffRole);

        public Dictionary<DriverRole, bool> HiringDriversInSeason
        {
            get
            {
                // On the first read for Year, stores a map with every DriverRole except
                // EqualDriver set to true; the stored instance is returned, so edits by callers
                // persist in Obj.
                if (!Obj.HiringDriversInSeason.ContainsKey(Year))
                    Obj.HiringDriversInSeason.Add(Year, ((DriverRole[])Enum.GetValues(typeof(DriverRole))).Where(item => item != DriverRole.EqualDriver).ToDictionary(item => item, _ => true));

                return Obj.HiringDriversInSeason[Year];
            }
        }

        /// <summary>
        /// The year argument is independent of Year. A missing year or team gives a new empty
        /// dictionary that is not stored, so additions to it are not kept.
        /// </summary>
        public Dictionary<string, int> Banned(int year)
        {
            var AeroComponentsBanned = App.memory.AeroComponentsBanned;
            return AeroComponentsBanned.ContainsKey(year) && AeroComponentsBanned[year].ContainsKey(Id)
                ? AeroComponentsBanned[year][Id]
                : new Dictionary<string, int>();
        }

        #region TeamDecision

        /// <summary>
        /// Passthrough to the team's list of decisions currently in effect.
        /// </summary>
        public List<BaseActiveTeamDecision> ActiveTeamDecisions { get => Obj.ActiveTeamDecisions; set => Obj.ActiveTeamDecisions = value; }

        /// <summary>
        /// Last reputation position before current weekend.
        /// </summary>
        public int LastRepPos { get => Obj.LastRepPos; set => Obj.LastRepPos = value; }

        /// <summary>
        /// Current reputation position.
        /// </summary>
        public int RepPos { get => Obj.RepPos; set => Obj.RepPos = value; }

        #endregion

        #endregion
    }
}
