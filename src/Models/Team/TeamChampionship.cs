/*
 * Links a team to a championship for one year; it is found by Id through a cache.
 */
using Cache;
using Models.Person.Driver;
using Models.Weekend;

namespace Models.Team
{
    public class TeamChampionship : ICache
    {
        public int Id { get; set; }

        public int TeamId { get; set; }

        public int ChampId { get; set; }

        public int Year { get; set; }
    }
}
