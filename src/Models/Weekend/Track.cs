/*
 * Stored description of a race track: its nation, handling traits, corner and straight counts, lap
 * count, lap distance, sector array and test-track flag.
 */
using Cache;
using Newtonsoft.Json;

namespace Models.Weekend
{
    public class Track : ICache
    {
        /// <summary>
        /// The lap distance that DistanceKoef treats as a ratio of 1.
        /// </summary>
        public const int XML_BASE_LAP_DISTANCE = 3000;
        public int Id { get; set; }
        public int NationId { get; set; }
        public string Shortcode { get; set; }
        public string Country { get; set; }
        public double OvertakeDifficulty { get; set; }
        public double TyreWear { get; set; }
        public int RainPossibility { get; set; }
        public double FuelConsumption { get; set; }
        public int LapDist { get; set; }
        [JsonIgnore]
        public float DistanceKoef => LapDist / (float)XML_BASE_LAP_DISTANCE;
        public int Laps { get; set; }
        public int SlowCorners { get; set; }
        public int FastCorners { get; set; }
        public int Straights { get; set; }
        /// <summary>
        /// Starts as a three-element array of zeros.
        /// </summary>
        public float[] Sectors { get; set; } = new float[3];
        public bool IsTestTrack { get; set; }
    }
}
