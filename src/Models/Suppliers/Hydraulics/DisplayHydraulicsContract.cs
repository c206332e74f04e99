/*
 * Mostly read-only view over one stored hydraulics contract, found by id in
 * App.memory.HydraulicsContracts. The company and team wrappers are rebuilt on every access, and
 * CounterpartyId and CounterpartyName come through that company rather than from the contract's
 * own fields.
 */
using System.Linq;
using Models.Person.Driver;
using Models.Team;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayHydraulicsContract : IDisplayComponentContract
    {
        public int Id { get; set; }
        public HydraulicsContract Obj { get; set; }
        public DisplayHydraulicsCompany Company => new(Obj.ComponentId);
        public DisplayTeam Team => new(Obj.TeamId);
        public int CounterpartyId => Company.Id;
        public string CounterpartyName => Company.Name;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public bool Active { get => Obj.Active; set => Obj.Active = value; }
        public int SpareCount { get => Obj.SpareCount; set => Obj.SpareCount = value; }
        public int Salary => Obj.Salary;
        public int Sponsorship => Obj.Sponsorship;
        public ContractType Type => Obj.Type;

        public DisplayHydraulicsContract(int contractId)
        {
            Id = contractId;
            // First throws if the id is missing, so Obj is never null after construction.
            Obj = App.memory.HydraulicsContracts.First(x => x.Id == Id);
        }
    }
}
