/*
 * Wraps a RaceResult looked up through the function CacheFactory.Add returns for the "RaceResult"
 * key over App.memory.RaceResults. Driver, team and event wrappers are rebuilt on each access.
 */
using Models.Person.Driver;
using Models.Team;
using System;

namespace Models.RaceEvent
{
    public class DisplayRaceResult
    {
        public int Id { get; set; }

        public RaceResult Obj { get; set; }

        private static Func<int, RaceResult> Get => Cache.CacheFactory.Add<RaceResult>("RaceResult", App.memory.RaceResults);

        public DisplayRaceResult(int id)
        {
            Id = id;
            Obj = Get(id);
        }

        public DisplayDriver Driver => new DisplayDriver(Obj.DriverId);

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);

        public DisplayRaceEvent RaceEvent => new DisplayRaceEvent(Obj.EventId);

        public ResultType ResultType => Obj.ResultType;

        public TyresType TyresType => Obj.TyresType;

        /// <summary>
        /// Exposes the stored preformatted strings rather than the numeric RaceTime.
        /// </summary>
        public string RaceTime => Obj.RaceTimeStr;

        public string BestLap => Obj.BestLapStr;
        public double BestLapTime => Obj.BestLapTime;

        public bool IsBestLap => Obj.IsBestLap;

        public int Pits => Obj.Pits;

        public int Place => Obj.Place;
        public int Points => Obj.Points;

        public int Laps => Obj.Laps;

        /// <summary>
        /// Reads -1 unless the stored record set a lap.
        /// </summary>
        public int RetireLap => Obj.RetireLap;
    }
}
