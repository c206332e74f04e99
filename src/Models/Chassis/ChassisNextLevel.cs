/*
 * Holds one next-level entry for a chassis: an integer value paired with a state.
 */
namespace Models.Chassis
{
    public class ChassisNextLevel
    {
        public int Value { get; set; }
        public ChassisNextLevelStat State { get; set; }
    }
}
