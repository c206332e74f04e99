/*
 * Wraps a stored championship for one season. Most settings read and write straight through to the
 * stored object. The season's events, driver standings and team standings are found by filtering
 * the memory lists on championship id and Year. Year defaults to the current game year, and the
 * constructor can override it with a given year. Two helpers repair data: one rebuilds team
 * reputations from their current order, and one fills in a missing driver reputation-growth table.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;
using Models.RaceEvent;
using Models.Team;
using UIScripts;

namespace Models.Weekend
{
    public class DisplayChampionship
    {
        public int Id { get; set; }

        public string Name
        {
            get => Obj.Name;
            set => Obj.Name = value;
        }

        public double Reputation
        {
            get => Obj.Reputation;
            set => Obj.Reputation = value;
        }

        public bool InInterface
        {
            get => Obj.InInterface;
            set => Obj.InInterface = value;
        }

        public int DriversOnTrackPerTeam
        {
            get => Obj.DriversOnTrackPerTeam;
            set => Obj.DriversOnTrackPerTeam = value;
        }

        public int MaxAge
        {
            get => Obj.MaxAge;
            set => Obj.MaxAge = value;
        }

        public bool Playable => Obj.Playable;

        public bool Simulated
        {
            get => Obj.Simulated;
            set => Obj.Simulated = value;
        }

        public Championship Obj { get; set; }
        /// <summary>
        /// Each read runs a new query and builds new view objects, so callers should hold the list
        /// if they need it more than once.
        /// </summary>
        public List<DisplayRaceEvent> Events => App.memory.RaceEvents.Where(item => { return item.ChampionshipId == Id && item.Date.Year == Year; }).Select(item => { return new DisplayRaceEvent(item.Id); }).ToList();
        public List<DisplayDriverChampionship> ChampionshipDrivers => App.memory.DriverChampionships.Where(x => { return x.ChampId == Id && x.Year == Year; }).Select(x => { return new DisplayDriverChampionship(x.Id); }).ToList();
        public List<DisplayTeamChampionship> ChampionshipTeams => App.memory.TeamChampionships.Where(x => { return x.ChampId == Id && x.Year == Year; }).Select(x => { return new DisplayTeamChampionship(x.Id); }).ToList();

        /// <summary>
        /// The initializer runs before the constructor body, so the current game year applies
        /// unless a year is passed.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;
        public bool CanBeShowTeamNews { get => Obj.CanBeShowTeamNews; set => Obj.CanBeShowTeamNews = value; }
        public bool CanBeShowDriverNews { get => Obj.CanBeShowDriverNews; set => Obj.CanBeShowDriverNews = value; }

        public DisplayChampionship(int champId, int? year = null)
        {
            Id = champId;
            // First throws when no championship has this id.
            Obj = App.memory.Championships.First(x => { return x.Id == champId; });            
            if (year != null)
                Year = (int)year;
        }

        public int BasicNumberStages => Obj.BasicNumberStages;
        /// <summary>
        /// On first read, a missing table is created and stored in Obj with six keys set to 0. The
        /// setter replaces it outright.
        /// </summary>
        public Dictionary<string, double> GrowthReputationDrivers { get => Obj.GrowthReputationDrivers ?? (Obj.GrowthReputationDrivers = new Dictionary<string, double> { { "Top15", 0 }, { "Top10", 0 }, { "Top3", 0 }, { "Top1", 0 }, { "Qualify1", 0 }, { "Champion", 0 } }); set => Obj.GrowthReputationDrivers = value; }

        public int Multiplier => 10;

        public void FixReputation()
        {
            // Teams are sorted by reputation in ascending order, and each gets (rank + 1) *
            // Multiplier. With three teams, the lowest becomes 10, the next 20 and the highest 30.
            // OrderBy is stable, so tied teams keep their list order.
            foreach (var (index, team) in ChampionshipTeams.OrderBy(item => { return item.Team.Reputation; }).Select((item, index) => { return (index, item.Team); }).ToList()) team.Reputation = new ParameterValue((index + 1) * Multiplier);
        }

        /// <summary>
        /// Fills in only a missing table. An existing one is left as it is, even if keys are
        /// absent.
        /// </summary>
        public void FixGrowthReputationDrivers() { if (Obj.GrowthReputationDrivers == null) Obj.GrowthReputationDrivers = new Dictionary<string, double> { { "Top15", 0 }, { "Top10", 0 }, { "Top3", 0 }, { "Top1", 0 }, { "Qualify1", 0 }, { "Champion", 0 } }; }
    }
}
