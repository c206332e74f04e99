/*
 * Maps a tyre temperature range to a coefficient and the chassis problem state that results.
 */
using System.Security.Cryptography;
using Helpers;

namespace Models.Chassis
{
    public class ChassisTemperature
    {
        public Pair<int, int> TemperatureRange { get; set; } = new Pair<int, int>();
        public double Coefficient { get; set; }
        public ChassisProblemState State { get; set; }
    }
}
