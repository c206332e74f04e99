/*
 * Keeps the saved terms of an engine supply deal between a supplier and a team, plus a view that
 * forwards to those terms and looks up the company and team afresh on each read.
 */
using System.Linq;
using ExtUI;
using Models.Person.Driver;
using Models.Team;

namespace Models.Suppliers.Engine
{
    public class EngineContract
    {
        public int Id { get; set; }
        public int ComponentId { get; set; }
        public int TeamId { get; set; }
        public int YearStart { get; set; }
        public int YearEnd { get; set; }
        public bool Active { get; set; }
        public int Salary { get; set; }
        public ContractType Type { get; set; }
        /// <summary>
        /// A plain field that defaults to 12 for new contracts.
        /// </summary>
        public int SpareCount = 12;
    }

    public class DisplayEngineContract : IDisplayComponentContract
    {
        public int Id { get; set; }
        public EngineContract Obj { get; set; }
        public DisplayEngineCompany Company => 
            new DisplayEngineCompany(Obj.ComponentId);
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public int CounterpartyId => Company.Id;
        public string CounterpartyName => Company.Name;
        public int YearStart => Obj.YearStart;
        public int YearEnd { get => Obj.YearEnd;
            set => Obj.YearEnd = value;
        }
        public bool Active { get => Obj.Active;
            set => Obj.Active = value;
        }
        public int SpareCount { get => Obj.SpareCount;
            set => Obj.SpareCount = value;
        }
        /// <summary>
        /// Only client contracts report a salary; every other type gives 0, whatever is stored.
        /// </summary>
        public int Salary => Type == ContractType.Client ? Obj.Salary : 0;
        /// <summary>
        /// Not stored: recomputed from the supplier's current finance on every read.
        /// </summary>
        public int Sponsorship => Company.Sponsorship;
        public ContractType Type => Obj.Type;

        public DisplayEngineContract(int id)
        {
            Id = id;
            // First throws when the id is missing.
            Obj = App.memory.EngineContracts.First(x => x.Id == Id);
        }
    }
}
