/*
 * Presents one stored TyreContract, found by id, through IDisplayComponentContract, with the tyre
 * company as the counterparty. Company and Team build new wrappers on every read, so
 * CounterpartyId, CounterpartyName and Sponsorship each do a fresh lookup.
 */
using System.Linq;
using Models.Team;
using UnityEngine;

namespace Models.Suppliers.Tyre
{
    public class DisplayTyreContract: IDisplayComponentContract
    {
        public int Id { get; set; }

        public TyreContract Obj { get; set; }

        public DisplayTyreCompany Company => new (Obj.TyreId);

        public DisplayTeam Team => new (Obj.TeamId, null);

        public int CounterpartyId => Company.Id;

        public string CounterpartyName => Company.Name;

        public ContractType Type => Obj.Type;

        public int YearStart => Obj.YearStart;

        public int YearEnd => Obj.YearEnd;

        /// <summary>
        /// Lives only on this wrapper and is not stored in Obj, so each new wrapper starts again at
        /// 12.
        /// </summary>
        public int SpareCount { get; set; } = 12;

        public bool Active
        {
            get => Obj.Active;
            set => Obj.Active = value;
        }
        
        /// <summary>
        /// Exposes the stored contract Cost under the interface's Salary name.
        /// </summary>
        public int Salary => Obj.Cost;
        
        public int Sponsorship => Company.Sponsorship;

        public DisplayTyreContract(int id)
        {
            Id = id;
            // Uses FirstOrDefault, so Obj is null for an unknown id and every member that reads
            // Obj then needs a valid id.
            Obj = App.memory.TyreContracts.FirstOrDefault(x => x.Id == Id);
        }
    }
}
