/*
 * Stores a driver's standing in one championship season and computes ranking values from it.
 * DriverChampionship holds per-event Points and Places keyed by event id.
 * DisplayDriverChampionship resolves a record by id and builds new championship, driver and team
 * views on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cache;
using ExtUI;
using Models.RaceEvent;
using Models.Team;
using Models.Weekend;

namespace Models.Person.Driver
{
    public class DriverChampionship : ICache
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public int ChampId { get; set; }
        public int Year { get; set; }
        public Dictionary<int, int> Points { get; set; }
        public Dictionary<int, int> Places { get; set; }
    }

    public class DisplayDriverChampionship
    {
        public int Id { get; set; }
        public DriverChampionship Obj { get; set; }
        public DisplayChampionship Championship
            => new DisplayChampionship(Obj.ChampId, Year);

        public DisplayDriver Driver
            => new DisplayDriver(Obj.DriverId);
        public DisplayTeam Team
            => new DisplayTeam(Obj.TeamId);

        public int Year => Obj.Year;

        public Dictionary<int, int> Points => Obj.Points;

        public Dictionary<int, int> Places => Obj.Places;

        public int PlacePointsOld
        {
            get
            {
                // The field size, used to turn a finishing place into a small score.
                var countDrivers = Championship.ChampionshipDrivers.Count;

                // Sums over events dated up to the game date: points times 1000 when any were
                // scored, otherwise field size minus place, otherwise 0. With 20 drivers, 18
                // points in one event plus 12th place without points in another give 18000 + 8 =
                // 18008, so points outweigh places.
                return Championship.Events
                    .Where(item => item.Date <= App.memory.Date)
                    .Select(item => item.Id)
                    .Select(item =>
                    {
                        Points.TryGetValue(item, out var point);
                        if (point > 0)
                            return point * 1000;
                        Places.TryGetValue(item, out var place);
                        if (place > 0)
                            return countDrivers - place;
                        return 0;
                    }).Sum();
            }
        }

        /// <summary>
        /// One-based position in the ordered driver list; a driver not found gives 0.
        /// </summary>
        public int Place => Championship.ChampionshipDrivers.Order().FindIndex(item => item.Driver.Id == Driver.Id) + 1;

        private static Func<int, DriverChampionship> Get => CacheFactory.Add("DriverChampionship", App.memory.DriverChampionships);

        public DisplayDriverChampionship(int id)
        {
            Id = id;
            Obj = Get(id);
        }

    }
}
