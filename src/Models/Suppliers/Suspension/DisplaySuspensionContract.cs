/*
 * Wraps one SuspensionContract from App.memory by id, exposing its terms and resolving the
 * supplier company and team on demand. Active and SpareCount write through to the stored contract;
 * the rest are read-only.
 */
using Models.Team;
using System;
using System.Linq;

namespace Models.Suppliers.Suspension
{
    public class DisplaySuspensionContract : IDisplayComponentContract
    {
        public int Id { get; set; }
        public SuspensionContract Obj { get; set; }

        public DisplaySuspensionCompany Company => new DisplaySuspensionCompany(this.Obj.ComponentId);
        public DisplayTeam Team => new DisplayTeam(this.Obj.TeamId);
        /// <summary>
        /// Equal to Obj.ComponentId, but goes through a company lookup, so it throws if that
        /// company is missing.
        /// </summary>
        public int CounterpartyId => Company.Id;
        public string CounterpartyName => Company.Name;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public bool Active { get=> Obj.Active; set => Obj.Active = value; }
        public int SpareCount { get => Obj.SpareCount; set => Obj.SpareCount = value; }
        public int Salary => Obj.Salary;
        public int Sponsorship => Obj.Sponsorship;
        public ContractType Type => Obj.Type;


        public DisplaySuspensionContract(int contractId)
        {
            Id = contractId;
            // First throws if no contract has this id.
            Obj = App.memory.SuspensionContracts.First(x => x.Id == Id);
        }
    }
}
