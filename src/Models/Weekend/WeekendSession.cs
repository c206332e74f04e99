/*
 * Stores session outcomes: each session holds one result per entry. A result holds times as
 * numbers and as strings, pit count, place, points and an optional list of individual laps with
 * gaps to the leader.
 */
using System.Collections.Generic;

namespace Models.Weekend
{
    public class WeekendSession
    {
        /// <summary>
        /// Starts empty so results can be appended without a null check.
        /// </summary>
        public List<WeekendSessionResult> Results { get; set; } = new List<WeekendSessionResult>();
    }

    public class WeekendSessionLap
    {
        public int Num { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public double LapTime { get; set; }
        public double LeaderGapTime { get; set; }
        public bool IsBestLap { get; set; }
    }

    public class WeekendSessionResult
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public TyresType TyresType { get; set; }
        /// <summary>
        /// These strings sit next to the numeric times, and nothing in this code keeps the two in
        /// sync.
        /// </summary>
        public string RaceTimeStr { get; set; }
        public string BestLapStr { get; set; }
        public double BestLapTime { get; set; }
        public double RaceTime { get; set; }
        public double LeaderGapTime { get; set; }
        public bool IsBestLap { get; set; }
        public int Pits { get; set; }
        /// <summary>
        /// Stays -1 unless a retirement lap is assigned.
        /// </summary>
        public int RetireLap { get; set; } = -1;
        public int Place { get; set; }
        public int Points { get; set; }
        public int Laps { get; set; }
        public List<WeekendSessionLap> LapByLap { get; set; } = new List<WeekendSessionLap>();
    }
}
