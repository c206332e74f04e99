/*
 * Wraps one stored Driver record, found by id through a CacheFactory lookup over
 * App.memory.Drivers, together with the season Year it is viewed in, which defaults to the current
 * game year. Nearly every property is recomputed on each read by filtering App.memory collections
 * such as contracts, skills, stats, cars, offers and championships by Id and Year. Repeated reads
 * therefore repeat the work but reflect later changes. FanBase and the reserve-rank roll are
 * exceptions: they write their result back into the Driver object and later reads return the
 * stored value. AvailableRoles combines the current and next-season contract with team reputation
 * ranks and that roll to list the roles open to the driver per rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cache;
using GeneratorOfFace;
using Helpers;
using Helpers.Save;
using ExtUI;
using Models.Person.Driver.DriverTalent;
using Models.Team;
using Models.Weekend;
using UIScripts;
using UnityEngine;

namespace Models.Person.Driver
{
    public class DisplayDriver
    {
        public int Id { get; set; }
        public Driver Obj { get; set; }
        public DisplayNation Nation => new DisplayNation(Obj.NationId);
        public Gender Gender => Obj.Gender;

        public string Name
        {
            get => Obj.Name;
            set => Obj.Name = value;
        }

        /// <summary>
        /// Measured from the adjusted Birthday below to the game date moved one week ahead.
        /// </summary>
        public int Age => (App.memory.Date.AddWeeks(1) - new Date(Birthday)).Year;

        public DateTime Birthday
        {
            get
            {
                // A 29 February birthday is reported as 1 March; the setter stores the given value
                // unchanged.
                var birthday = Obj.Birthday;
                return birthday.Month == 2 && birthday.Day == 29 ? Obj.Birthday.AddDays(1) : Obj.Birthday;
            }
            set => Obj.Birthday = value;
        }

        public int RaceID => Obj.RaceID;
        public string Motivation => LangHelper.GetPhrase("DriverMotivation", $"{Obj.Motivation}");
        public IEnumerable<DisplayTeamDriverOffer> Offers =>
            App.memory.TeamDriverOffers.Where(item => item.CounterpartyId == Id && item.Active)
                .Select(item => new DisplayTeamDriverOffer(item.Id));

        /// <summary>
        /// The first championship entry for this driver in Year, or null when there is none that
        /// season.
        /// </summary>
        public DisplayChampionship Championship => App.memory.DriverChampionships.Where(item => 
                item.Year == Year && item.DriverId == Id)
            .Select(item => new DisplayChampionship(item.ChampId)).FirstOrDefault();

        /// <summary>
        /// Falls back to the phrase key "None" when the comparer gives no reputation for this
        /// driver and year.
        /// </summary>
        public string ReputationName => LangHelper.GetPhrase("DriverReputation", App.runtime.ReputationCompare.GetDriverReputation(Id, Year) ?? "None");
        public string MarketAbilityName => LangHelper.GetPhrase("MarketAbility", App.runtime.ReputationCompare.GetDriverMarketAbility(Id, Year) ?? "None");
        public DisplayReputation Reputation => new DisplayReputation(Obj.Reputation, Year, 5);

        public double ChanceImprovement
        {
            get
            {
                // Average of the visible skill values. LINQ Average throws when no visible skill
                // exists, and the Talent lookup below throws when that key is missing.
                var average = DriverSkills.Values.Where(item => !item.Skill.Hidden)
                    .Average(item => (int)item.Value);
                var talent = DriverSkills["Talent"].Value;
                // A missing Talent value counts as 0. Talent equal to the average gives 13, and
                // each point above the average lowers the result by 1.3: talent 7 against average
                // 5 gives 13 - 13 * 0.2 = 10.4. Talent 10 above the average gives 0, and talent
                // below the average gives more than 13.
                return 13 - 13 * (((talent != null ? (int)talent : 0) - average) / 10);
            }
        }

        /// <summary>
        /// Integer arithmetic: age 32 gives 7 + 3 * 2 = 13, while age 20 gives -5 + 2 * 2 = -1, so
        /// young drivers get negative values.
        /// </summary>
        public double ChanceDeterioration => Age - 25 + Age / 10 * 2;
        public DisplayReputation MarketAbility => new DisplayReputation(Obj.MarketAbility, Year, 5);

        public int FanBase
        {
            get
            {
                if (Obj.FanBase > 0)
                    return Obj.FanBase;
                // Derived from the visible skills' average times 1000, rounded with ToRound(40),
                // and saved on the Driver so later reads return it directly; a result of 0 is
                // recomputed on every read.
                Obj.FanBase = DriverSkills
                    .Where(item => !item.Value.Skill.Hidden)
                    .Average(item => item.Value.Value.ToDouble() * 1000).ToRound(40);
                return Obj.FanBase;
            }
        }

        /// <summary>
        /// The first active contract covering Year: either an open-ended retirement contract
        /// (YearEnd 0 with IsRetire) that started by Year, or one whose YearStart to YearEnd range
        /// includes Year according to IsBetween.
        /// </summary>
        public DisplayDriverContract DriverContract =>
            App.memory.DriverContracts.Where(item =>
                    item.DriverId == Id && item.Active &&
                    (item.YearEnd == 0 && item.IsRetire && item.YearStart <= Year ||
                     Year.IsBetween(item.YearStart, item.YearEnd)))
                .Select(item => new DisplayDriverContract(item)).FirstOrDefault();

        /// <summary>
        /// Keyed by LangCode, so ToDictionary throws if two of this driver's skills share a code.
        /// The dictionary is rebuilt on every access, including each read of Speed, Stability and
        /// Concentration.
        /// </summary>
        public Dictionary<string, DisplayDriverSkill> DriverSkills =>
            App.memory.DriverSkills
                .Where(x => x.DriverId == Id)
                .Select(x => new DisplayDriverSkill(x.Id))
                .ToDictionary(item => item.LangCode, item => item);

        public IEnumerable<DriverStat> DriverStats => App.memory.DriverStats
            .Where(x => x.DriverId == Id)
            .ToList();

        public IEnumerable<ExternalDriverStat> ExternalDriverStats => App.memory.ExternalDriverStats
            .Where(x => x.DriverId == Id)
            .ToList();

        /// <summary>
        /// Without a contract the team id is null, no car's TeamId equals null, and the result is
        /// null.
        /// </summary>
        public Car.DisplayCar Car => App.memory.Cars
            .Where(item => item.DriverId == Id && item.TeamId == DriverContract?.Team?.Id)
            .Select(item => new Car.DisplayCar(item.Id)).FirstOrDefault();

        /// <summary>
        /// Uses white and no uniform when the driver has no contract team for Year.
        /// </summary>
        public ProfileAvatarProps AvatarProps =>
            GeneratorOfFace.FaceHelper.GetAvatarProps(Age, FaceId, Professions.Driver,
                DriverContract?.Team?.Color ?? Color.white, DriverContract?.Team?.DriverUniform);

        private static List<ImageResource> DriversAvatars => App.runtime.Resources.DriversAvatars;

        public SerializeTexture AvatarImage
        {
            get
            {
                return DriversAvatars
                    .FirstOrDefault(item => item.ExternalId == Id)?.Texture;
            }
        }

        public void SetAvatarImage(Texture2D texture)
        {
            // A null texture deletes every avatar entry for this driver instead of storing an
            // empty one.
            if (texture == null)
            {
                DriversAvatars.RemoveAll(item => item.ExternalId == Id);
                return;
            }

            // Replaces the texture of an existing entry, otherwise adds a new entry; either way
            // the texture is wrapped in a new SerializeTexture.
            var avatar = DriversAvatars.FirstOrDefault(item => item.ExternalId == Id);
            if (avatar == null)
            {
                DriversAvatars.Add(new ImageResource {
                    ExternalId = Id, 
                    Texture = new SerializeTexture(texture)
                });
            }
            else
            {
                avatar.Texture = new SerializeTexture(texture);
            }
        }

        public Dictionary<string, int> FaceId
        {
            get => Obj.SetFaceID;
            set => Obj.SetFaceID = value;
        }

        public ParameterValue Speed => DriverSkills["Speed"].Value;
        public ParameterValue Stability => DriverSkills["Stability"].Value;
        public ParameterValue Concentration => DriverSkills["Concentration"].Value;

        public CareerPreferences CareerPreferences
        {
            get => Obj.CareerPreferences;
            set => Obj.CareerPreferences = value;
        }

        public ContractPreferences ContractPreferences
        {
            get => Obj.ContractPreferences;
            set => Obj.ContractPreferences = value;
        }

        public List<int> Apologies => Obj.Apologies;

        public bool PayingDriver
        {
            get => Obj.PayingDriver;
            set => Obj.PayingDriver = value;
        }

        public Date MakeDecision
        {
            get => Obj.MakeDecision;
            set => Obj.MakeDecision = value;
        }

        public Dictionary<Type, BaseDriverTalent> DriverTalentActions
        {
            // Built through BaseDriverTalent.CreateActions from the stored actions on each read,
            // while the setter stores the given dictionary directly.
            get => BaseDriverTalent.CreateActions(Id, Obj.DriverTalentActions);
            set => Obj.DriverTalentActions = value;
        }

        /// <summary>
        /// Taken from the game date when the object is created; the constructor replaces it when a
        /// year is passed.
        /// </summary>
        public int Year = App.memory.Date.Year;

        /// <summary>
        /// The key order Top, Average, Weak serves as rank order from strongest to weakest, and the
        /// values are the percent chances used by the reserve roll.
        /// </summary>
        private static Dictionary<string, double> Ranks =>
            new Dictionary<string, double> {{"Top", 75.0}, {"Average", 50.0}, {"Weak", 25.0}};


        private static IEnumerable<DriverRole> Roles => new List<DriverRole> {
            DriverRole.FirstDriver,
            DriverRole.EqualDriver,
            DriverRole.SecondDriver
        };

        private static Runtime Runtime => App.runtime;
        private static ReputationCompare ReputationCompare => Runtime.ReputationCompare;
        private static System.Random Random => Runtime.Rnd;

        /// <summary>
        /// The first call's result is stored on the Driver, so the random roll happens once per
        /// driver. Later calls return that list whatever rank and role they pass, and an empty
        /// result is stored as well.
        /// </summary>
        private List<string> RankOfTeamsWhereMaybeReserveDriver(string teamRank, DriverRole? role)
        {
            if (Obj.RankOfTeamsWhereMaybeReserveDriver != null)
                return Obj.RankOfTeamsWhereMaybeReserveDriver;
                
            Obj.RankOfTeamsWhereMaybeReserveDriver = new List<string>();
            var teamOrder =
                Ranks.Select(item => item.Key)
                    .ToList();
            // Index of the driver's own rank plus one, so ranks up to and including it are walked;
            // an unknown rank gives 0 and an empty list.
            var teamStopIndex = teamOrder.FindIndex(item => item == teamRank) + 1;

            foreach (var team in teamOrder.Take(teamStopIndex))
            {
                // Random.Next(1, 101) rolls 1 to 100, so each rank passes with its Ranks percent;
                // the first failed roll ends the walk.
                if (Ranks[team] < Random.Next(1, 101))
                    break;
                // The driver's own rank is added only for the reserve role. Example: rank Average
                // with FirstDriver adds Top on a roll of 75 or less and then stops at Average,
                // giving [Top] or an empty list.
                if ((team == teamRank) && role != DriverRole.ReserveDriver)
                    break;

                Obj.RankOfTeamsWhereMaybeReserveDriver.Add(team);
            }
                
            return Obj.RankOfTeamsWhereMaybeReserveDriver;
        }

        public Dictionary<string, List<DriverRole>> AvailableRoles
        {
            get
            {
                var nextYearDriver = new DisplayDriver(Id, Year + 1);
                var next = nextYearDriver.DriverContract;

                // Only championship id 1 gets roles; a null championship, or no contract in either
                // season, gives an empty dictionary.
                if (Championship?.Id != 1 ||(DriverContract == null && next == null) )
                    return new Dictionary<string, List<DriverRole>>();

                var teamOrder =
                    Ranks.Select(item => item.Key)
                        .ToList();
                // All nine rank and role pairs in rank-major order: Top with First, Equal and
                // Second, then Average, then Weak.
                var order =
                    teamOrder.SelectMany(item => Roles.Select(role => new KeyValuePair<string, DriverRole>(item, role)))
                        .ToList();
                    
                var availableRoles = teamOrder
                    .ToDictionary(item => item, _ => new List<DriverRole>());
                
                        // Next season's contract takes priority; a chosen contract without a team
                        // throws.
                        var team = (next?.Team ?? DriverContract?.Team) ??
                    throw new NullReferenceException();
                var role = (next?.DriverRole ?? DriverContract?.DriverRole);

                var teamRank = App.runtime.ReputationCompare.GetTeamReputation(team.Id);
                    
                var takeIndex = order.FindIndex(item => item.Key == teamRank && item.Value == role);
                // Keeps every pair up to the driver's own pair plus one after it.
                // Average/EqualDriver sits at index 4, so Take(6) keeps indices 0 to 5, ending at
                // Average/SecondDriver. Weak/SecondDriver at 8 keeps all 9, and a pair not found,
                // such as a reserve role, also keeps all 9.
                takeIndex = takeIndex < 0 ? order.Count : Math.Min(takeIndex + 2, order.Count);
                    

                foreach (var (key, value) in order.Take(takeIndex))
                {
                    availableRoles[key].Add(value);
                }

                // Paying drivers never get reserve roles added.
                if (PayingDriver)
                    return availableRoles;
                
                foreach (var item in RankOfTeamsWhereMaybeReserveDriver(teamRank, role))
                {
                    availableRoles[item].Add(DriverRole.ReserveDriver);
                }

                return availableRoles;
            }
        }

        /// <summary>
        /// Lookup function obtained from CacheFactory under "Driver" over App.memory.Drivers,
        /// mapping an id to its Driver.
        /// </summary>
        private static Func<int, Driver> Get => CacheFactory.Add("Driver", App.memory.Drivers);

        public DisplayDriver(int id, int? year = null)
        {
            Id = id;
            Obj = Get(id);
            if (year.HasValue)
                Year = year.Value;
        }
    }
}
