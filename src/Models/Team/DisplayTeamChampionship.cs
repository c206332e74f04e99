/*
 * Wraps one TeamChampionship, found through a cache lookup by id, and links it to the team and
 * championship for its year. Team points are summed from every driver championship row with the
 * same team, championship and year, merged by key.
 */
using System.Collections.Generic;
using System.Linq;
using Cache;
using Models.Person.Driver;
using Models.Weekend;

namespace Models.Team
{
    public class DisplayTeamChampionship
    {
        public int Id { get; set; }

        public TeamChampionship Obj { get; set; }

        public DisplayTeam Team => new (Obj.TeamId, Obj.Year);

        public DisplayChampionship Championship => new (Obj.ChampId, Obj.Year);

        /// <summary>
        /// The predicate builds this.Team again for every driver it checks, because Team is a
        /// computed property.
        /// </summary>
        public List<DisplayDriverChampionship> DriverChampionships => Championship.ChampionshipDrivers.Where(item => item.Team.Id == this.Team.Id).ToList();

        public static Dictionary<int, int> CalculatePoints(int teamId, int champId, int year)
        {
            // No matching rows gives an empty dictionary.
            var driverChampionships = App.memory.DriverChampionships.FindAll(item => item.TeamId == teamId && item.ChampId == champId && item.Year == year);
            var points = new Dictionary<int, int>();

            // Merges the Points of every driver by key. For example, {1:10, 2:6} and {1:8} give
            // {1:18, 2:6}.
            foreach(var pair in driverChampionships.SelectMany(driverChampionship => driverChampionship.Points))
            {
                // Seeds a missing key with 0 so that the += below does not throw
                // KeyNotFoundException.
                if (!points.Keys.Contains(pair.Key)) points.Add(pair.Key, 0);
                points[pair.Key] += pair.Value;
            }

            return points;
        }

        public Dictionary<int, int> Points => CalculatePoints(Obj.TeamId, Obj.ChampId, Obj.Year);

        public static Dictionary<int, int> CalculatePlaces(int id, int champId)
        {
            var places = new Dictionary<int, int>();

            return places;
        }

        public Dictionary<int, int> Places => CalculatePlaces(Id, Obj.ChampId);

        /// <summary>
        /// Evaluated on each read, it returns an id-to-record function that CacheFactory builds
        /// over App.memory.TeamChampionships.
        /// </summary>
        private static System.Func<int, TeamChampionship> Get => CacheFactory.Add("TeamChampionship", App.memory.TeamChampionships);

        public DisplayTeamChampionship(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
