/*
 * Defines talent events that give a driver a random talent change when their condition is met.
 * Each subclass checks one milestone in Invoke, using the driver's stats, contracts or birthday.
 * If the milestone is met, it calls DriverTalentValue, which finds the rule named after the
 * subclass and the driver's age band, rolls a rise and a fall, and returns the net change in
 * tenths. Most one-off milestones set CanBeUsed to false after firing. The title talent records
 * the years it has already counted instead, and the age talent can fire every year. CreateActions
 * fills a per-driver dictionary, keyed by type, with any talent instances that are missing.
 */
using ExtUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Person.Driver.DriverTalent
{
    public abstract class BaseDriverTalent
    {
        /// <summary>
        /// These static accessors read the current App state each time they are accessed.
        /// </summary>
        [JsonIgnore] protected static Runtime Runtime => App.runtime;
        [JsonIgnore] private static Random Random => Runtime.Rnd;

        [JsonIgnore] private static Memory Memory => App.memory;
        [JsonIgnore] protected static Date Date => Memory.Date;
        [JsonIgnore] private static IEnumerable<DriverTalentCondition> DriverTalentConditions => Memory.DriverTalentConditions;

        public int DriverId { get; set; }
        /// <summary>
        /// Starts true. One-off talents set it to false once they fire.
        /// </summary>
        public bool CanBeUsed { get; set; } = true;

        protected BaseDriverTalent()
        {
        }

        /// <summary>
        /// Returns 0 when no rule matches the class name, or when no age band fits the driver's
        /// age. The first matching band is used. Each direction rolls Random.Next(0, 101), which
        /// gives 0 to 100, and passes when Chance is at least the roll. For example, Chance 30
        /// passes on 31 of the 101 possible values. The amount is then drawn with Max + 1 so that
        /// Max can be chosen. With up 4 and down 2 the result is (4 - 2) / 10 = 0.2.
        /// </summary>
        protected double DriverTalentValue()
        {
            string typeName = GetType().Name;
            DriverTalentCondition cond = DriverTalentConditions.FirstOrDefault(item => item.Name == typeName);

            if (cond == null) return 0;

            DisplayDriver driver = new DisplayDriver(DriverId);
            DriverTalentAgeCondition ageCond = cond.Ages.FirstOrDefault(item => driver.Age.IsBetween(item.Min, item.Max, true));

            if (ageCond == null) return 0;

            int up = ageCond.Grow?.Chance >= Random.Next(0, 101)
                ? Random.Next(ageCond.Grow.Min, ageCond.Grow.Max + 1)
                : 0;

            int down = ageCond.Fall?.Chance >= Random.Next(0, 101)
                ? Random.Next(ageCond.Fall.Min, ageCond.Fall.Max + 1)
                : 0;

            return ((double)(up - down)) / 10;
        }

        /// <summary>
        /// When withoutValidate is true, subclasses that check the date skip that check.
        /// </summary>
        public abstract double Invoke(bool withoutValidate = false);

        /// <summary>
        /// Creates only the talent types not already keyed in the dictionary, so existing instances
        /// keep their state, such as CanBeUsed and Years. It fills in DriverId, then changes and
        /// returns the same dictionary that was passed in.
        /// </summary>
        public static Dictionary<Type, BaseDriverTalent> CreateActions(int driverId, Dictionary<Type, BaseDriverTalent> actions)
        {
            List<BaseDriverTalent> result = new List<Type> { typeof(TransferToTopTeamDriverTalent),
                typeof(SigningContractForPositionFirstDriver),
                typeof(FirstRaceInTopChampionship),
                typeof(FirstPointsInTopChampionship),
                typeof(FirstPodiumInTopChampionship),
                typeof(FirstWinInTopChampionship),
                typeof(FirstChampionshipTitleInTopChampionship),
                typeof(ChampionshipTitleInTopChampionship),
                typeof(TalentDependingOnDriverAge),
            }.Where(item => !actions.ContainsKey(item))
                .Select(item => (BaseDriverTalent)Activator.CreateInstance(item)).ToList();

            foreach (BaseDriverTalent item in result)
            {
                item.DriverId = driverId;
                actions.Add(item.GetType(), item);
            }
            
            return actions;
        }
    }

    public class ChampionshipTitleInTopChampionship : BaseDriverTalent
    {
        /// <summary>
        /// Years whose title has already been rewarded.
        /// </summary>
        public List<int> Years { get; set; } = new List<int>();

        public ChampionshipTitleInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            // Runs only in the last week of the season, when Week has reached WeekCount, unless
            // withoutValidate is set.
            if (!withoutValidate && Date.Week < Date.WeekCount) return 0;

            DisplayDriver driver = new DisplayDriver(DriverId);
            // Looks for title finishes (ChampionshipId 1, Position 1) in years not yet counted.
            List<DriverStat> list = driver.DriverStats.Where(item => item.ChampionshipId == 1 && item.Position == 1 && !Years.Contains(item.Year)).ToList();
            return list.Count == 0
                ? 0
                : list.Sum(item =>
                {
                    // Each new title year is recorded and rolled separately, so two new titles add
                    // two values, and later calls skip those years.
                    Years.Add(item.Year);
                    return DriverTalentValue();
                });
        }
    }

    public class FirstChampionshipTitleInTopChampionship : BaseDriverTalent
    {
        public FirstChampionshipTitleInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            // Same season-end check as the title talent above.
            if (!withoutValidate && Date.Week < Date.WeekCount) return 0;

            DisplayDriver driver = new DisplayDriver(DriverId);
            // Fires once any title exists in championship 1. After that, CanBeUsed is cleared
            // instead of years being tracked.
            if (driver.DriverStats.Count(item => item.ChampionshipId == 1 && item.Position == 1) == 0) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class FirstPodiumInTopChampionship : BaseDriverTalent
    {
        public FirstPodiumInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            // There is no date check here, so withoutValidate has no effect.
            DisplayDriver driver = new DisplayDriver(DriverId);
            if (driver.DriverStats.Count(item => item.ChampionshipId == 1 && item.Podiums > 0) == 0) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class FirstPointsInTopChampionship : BaseDriverTalent
    {
        public FirstPointsInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            // Returns 0 until the driver has any points in championship 1.
            if (driver.DriverStats.Count(item => item.ChampionshipId == 1 && item.Points > 0) == 0)
            
                return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class FirstRaceInTopChampionship : BaseDriverTalent
    {
        public FirstRaceInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            // Fires once the driver has raced in championship 1.
            if (driver.DriverStats.Count(item => item.ChampionshipId == 1 && item.Races > 0) == 0) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class FirstWinInTopChampionship : BaseDriverTalent
    {
        public FirstWinInTopChampionship()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            // Fires once the driver has a win in championship 1.
            if (driver.DriverStats.Count(item => item.ChampionshipId == 1 && item.Wins > 0) == 0) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class SigningContractForPositionFirstDriver : BaseDriverTalent
    {
        public SigningContractForPositionFirstDriver()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            // Also looks at the next season's view of the driver, so a contract already signed for
            // next year counts too.
            DisplayDriver driver2 = new DisplayDriver(DriverId, driver.Year + 1);
            DisplayDriverContract contract = driver.DriverContract;
            DisplayDriverContract contract2 = driver2.DriverContract;

            if (contract == null && contract2 == null) return 0;

            var team = contract?.Team;
            var championship = team?.Championship;
            var team2 = contract2?.Team;
            var championship2 = team2?.Championship;

            // Returns 0 unless the current contract or the next one is a first-driver role in
            // championship 1. A missing contract fails its side, because null?.Id is not 1.
            if ((championship?.Id != 1 || contract?.DriverRole != DriverRole.FirstDriver) && (championship2?.Id != 1 || contract2?.DriverRole != DriverRole.FirstDriver)) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }

    public class TalentDependingOnDriverAge : BaseDriverTalent
    {
        public TalentDependingOnDriverAge()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            // A birthday on 29 February becomes 1 March, so the birthday date can be built for any
            // year, leap or not.
            DateTime birthday = (driver.Birthday.Month == 2 && driver.Birthday.Day == 29)
                ? driver.Birthday.AddDays(1)
                : driver.Birthday;

            DateTime birhdayDate = new DateTime(Date.Year, birthday.Month, birthday.Day);

            // Fires only in the week that holds this year's birthday, unless withoutValidate is
            // set. It never clears CanBeUsed, so it can fire every year.
            return withoutValidate || Date.Week == new Date(birhdayDate).Week
                ? DriverTalentValue()
                : 0;
        }
    }

    public class TransferToTopTeamDriverTalent : BaseDriverTalent
    {
        public TransferToTopTeamDriverTalent()
        {

        }

        public override double Invoke(bool withoutValidate = false)
        {
            DisplayDriver driver = new DisplayDriver(DriverId);
            DisplayDriver driver2 = new DisplayDriver(DriverId, driver.Year + 1);
            DisplayDriverContract contract = driver.DriverContract;
            DisplayDriverContract contract2 = driver2.DriverContract;

            if (contract == null && contract2 == null) return 0;

            var team = contract?.Team;
            var championship = team?.Championship;
            // Looks up the team's reputation category by championship id and then by team id. It
            // is null when there is no team.
            string? cat = team != null ? Runtime.TeamReputations[championship.Id][team.Id] : null;
            var team2 = contract2?.Team;
            var championship2 = team2?.Championship;
            string? cat2 = team2 != null ? Runtime.TeamReputations[championship2.Id][team2.Id] : null;

            // Returns 0 unless the current team or next season's team is in championship 1 with
            // the "Top" category.
            if ((championship?.Id != 1 || cat != "Top") && (championship2?.Id != 1 || cat2 != "Top")) return 0;

            CanBeUsed = false;

            return DriverTalentValue();
        }
    }
}
