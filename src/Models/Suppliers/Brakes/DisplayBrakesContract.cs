/*
 * Wraps a stored brakes contract found by id, forwarding its terms and building company and team
 * wrappers on demand.
 */
using System.Linq;

namespace Models.Suppliers.Brakes
{
    public class DisplayBrakesContract : IDisplayComponentContract
    {
        public int Id { get; set; }
        public BrakesContract Obj { get; set; }
        public DisplayBrakesCompany Company { get { return new DisplayBrakesCompany(Obj.ComponentId); } }
        public Team.DisplayTeam Team { get { return new Team.DisplayTeam(Obj.TeamId); } }
        /// <summary>
        /// Equals Obj.ComponentId, because the company wrapper keeps the id it was built with.
        /// </summary>
        public int CounterpartyId { get { return Company.Id; } }
        public string CounterpartyName { get { return Company.Name; } }
        public int YearStart { get { return Obj.YearStart; } }
        public int YearEnd { get { return Obj.YearEnd; } }
        public bool Active { get { return Obj.Active; } set { Obj.Active = value; } }

        public int SpareCount { get { return Obj.SpareCount; } set { Obj.SpareCount = value; } }

        public int Salary { get { return Obj.Salary; } }
        public int Sponsorship { get { return Obj.Sponsorship; } }
        public ContractType Type { get { return Obj.Type; } }

        public DisplayBrakesContract(int contractId)
        {
            Id = contractId;
            // First throws InvalidOperationException when no contract has this id.
            Obj = App.memory.BrakesContracts.First(x => x.Id == Id);
        }
    }
}
