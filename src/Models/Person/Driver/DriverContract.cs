/*
 * Records one driver's contract with a team: active flag, seasons covered, role, type, pay terms,
 * and lists of bonuses and conditions. DisplayDriver treats a contract with YearEnd 0 and IsRetire
 * set as open-ended from YearStart.
 */
using System.Collections.Generic;
using Cache;

namespace Models.Person.Driver
{
    public class DriverContract : ICache
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public bool Active { get; set; }
        public bool TempContract { get; set; }
        public int YearStart { get; set; }
        public int YearEnd { get; set; }
        public bool IsRetire { get; set; }
        public DriverRole DriverRole { get; set; }
        public ContractType Type { get; set; }
        public int Salary { get; set; }
        public int Sponsorship { get; set; }
        public int SigningBonus { get; set; }
        public List<ContractBonus> Bonuses { get; set; }
        public List<DriverCondition> Conditions { get; set; }
    }
}
