/*
 * Stored race event implementing ICache, which the CacheFactory lookups by Id use; it points to
 * its championship and track by id.
 */
using Cache;
using Models.Weekend;
using System;

namespace Models.RaceEvent
{
    public class RaceEvent : ICache
    {
        public int Id { get; set; }
        public int ChampionshipId { get; set; }
        public string Name { get; set; }
        public RaceEventType Type { get; set; }
        public int TrackId { get; set; }
        public int Laps { get; set; }
        public Date Date { get; set; }
    }

}
