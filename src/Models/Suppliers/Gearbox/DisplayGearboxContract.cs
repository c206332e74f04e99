/*
 * A view over a saved gearbox contract found by id; it forwards the contract's terms and builds
 * new supplier and team views on each read, and only Active and SpareCount can be changed through
 * it.
 */
using System.Linq;
using ExtUI;
using Models.Team;

namespace Models.Suppliers.Gearbox
{
    public class DisplayGearboxContract : IDisplayComponentContract
    {
        public int Id { get; set; }
        public GearboxContract Obj { get; set; }
        public DisplayGearboxCompany Company =>
            new DisplayGearboxCompany(Obj.ComponentId);
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public int CounterpartyId => Company.Id;
        public string CounterpartyName => Company.Name;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public bool Active
        { get => Obj.Active;
            set => Obj.Active = value;
        }
        public int SpareCount
        { get => Obj.SpareCount;
            set => Obj.SpareCount = value;
        }
        /// <summary>
        /// Salary and sponsorship come straight from the stored contract, for every contract type.
        /// </summary>
        public int Salary => Obj.Salary;
        public int Sponsorship => Obj.Sponsorship;
        public ContractType Type => Obj.Type;

        public DisplayGearboxContract(int contractId)
        {
            Id = contractId;
            // First throws for an unknown id.
            Obj = App.memory.GearboxContracts.First(x => x.Id == Id);
        }
    }
}
