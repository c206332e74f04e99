/*
 * Stored per-driver race result implementing ICache, keeping times both as numbers and as
 * preformatted strings.
 */
using Cache;

namespace Models.RaceEvent
{
    public class RaceResult : ICache
    {
        public int Id { get; set; }
        public int EventId { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public ResultType ResultType { get; set; }
        public TyresType TyresType { get; set; }
        public string RaceTimeStr { get; set; }
        public string BestLapStr { get; set; }
        public double BestLapTime { get; set; }
        /// <summary>
        /// Defaults to -1 so a record created without a retire lap still has a defined value.
        /// </summary>
        public int RetireLap { get; set; } = -1;
        public double RaceTime { get; set; }
        public double LeaderGapTime { get; set; }
        public bool IsBestLap { get; set; }
        public int Pits { get; set; }
        public int Place { get; set; }

        public int Points { get; set; }

        public int Laps { get; set; }
    }
}
