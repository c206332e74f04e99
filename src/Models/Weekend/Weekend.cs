/*
 * Stored race weekend, linked to a championship and a track by id, with its date, lap count,
 * passed flag and per-type session results.
 */
using System.Collections.Generic;

namespace Models.Weekend
{
    public class Weekend
    {
        public int Id { get; set; }
        public int ChampionshipId { get; set; }
        public string Name { get; set; }
        public RaceEventType Type { get; set; }
        public int TrackId { get; set; }
        public int Laps { get; set; }
        public Date Date { get; set; }
        public bool IsPassed { get; set; }
        /// <summary>
        /// Each SessionType key has at most one session, and the dictionary starts empty.
        /// </summary>
        public Dictionary<SessionType, WeekendSession> Sessions { get; set; } = new Dictionary<SessionType, WeekendSession>();
    }
}
