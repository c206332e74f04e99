/*
 * Stored contract between a staff member and a team covering YearStart to YearEnd, with pay terms
 * and flags.
 */
using Cache;
using Models.Team;

namespace Models.Person.Staff
{
    public class StaffContract : ICache
    {
        public int Id { get; set; }

        public int StaffId { get; set; }

        public int TeamId { get; set; }

        public bool Active { get; set; }

        public int YearStart { get; set; }

        /// <summary>
        /// DisplayStaff.StaffContract treats 0 combined with IsRetire as an open-ended contract.
        /// </summary>
        public int YearEnd { get; set; }

        public bool IsLeader { get; set; }

        public int Salary { get; set; }

        public int SigningBonus { get; set; }

        public bool IsRetire { get; set; }
    }
}
