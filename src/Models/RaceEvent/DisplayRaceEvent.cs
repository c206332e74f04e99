/*
 * Wraps a RaceEvent looked up through the function CacheFactory.Add returns for the "RaceEvent"
 * key over App.memory.RaceEvents. Related championship, track and results are wrapped afresh on
 * each read.
 */
using Cache;
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Weekend;

namespace Models.RaceEvent
{
    public class DisplayRaceEvent
    {
        public int Id { get; set; }

        public RaceEvent Obj { get; set; }

        /// <summary>
        /// An expression-bodied property, so CacheFactory.Add is called again each time a wrapper
        /// is constructed.
        /// </summary>
        private static Func<int, RaceEvent> Get => CacheFactory.Add<RaceEvent>("RaceEvent", App.memory.RaceEvents);

        public DisplayRaceEvent(int id)
        {
            Id = id;
            Obj = Get(id);
        }

        public string Name => Obj.Name;

        public DisplayChampionship Championship => new DisplayChampionship(Obj.ChampionshipId);

        public int Laps => Obj.Laps;
        public RaceEventType Type => Obj.Type;
        public Date Date => Obj.Date;

        public DisplayTrack Track => new DisplayTrack(Obj.TrackId);

        /// <summary>
        /// Filters all results by EventId; each DisplayRaceResult then does its own cached lookup
        /// by id.
        /// </summary>
        public List<DisplayRaceResult> Results => App.memory.RaceResults.Where(item => item.EventId == Id)
                .Select(item => new DisplayRaceResult(item.Id)).ToList();
    }
}
