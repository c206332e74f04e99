/*
 * Plain record of one season's results for a championship and year, with counters and two
 * int-keyed tables.
 */
using System.Collections.Generic;

namespace Models
{
    public class SeasonStat
    {
        public int ChampId { get; set; }
        
        public int Year { get; set; }

        public int Races { get; set; }

        public int Poles { get; set; }

        public int Wins { get; set; }

        public int Podiums { get; set; }

        public int Points { get; set; }

        public Dictionary<int, int> PlacesInRace { get; set; } = new Dictionary<int, int>();

        public Dictionary<int, int> PointsInRace { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The best positions start at 999 rather than 0, so an unset best is a large number, not a
        /// first place.
        /// </summary>
        public int BestRacePos { get; set; } = 999;

        public int BestRacePosWeek { get; set; } = 999;

        public int BestRacePosCount { get; set; } = 1;

        public int FastestLaps { get; set; } = 0;

        public int SumPlace { get; set; } = 0;

        public int SumGrid { get; set; } = 0;
    }
}
