/*
 * Records, for one team and year, the qualifying head-to-head scores of a driver against an
 * opponent.
 */
namespace Models.Weekend
{
    public class WeekendQualifyDuel
    {
        public int Id { get; set; }

        public int TeamId { get; set; }

        public int DriverId { get; set; }

        public int OpponentId { get; set; }

        public int Year { get; set; }

        public int DriverScore { get; set; }

        public int OpponentScore { get; set; }
    }
}
