/*
 * Read-only view over a SuspensionOffer, either looked up in App.memory.SuspensionOffers by id or
 * wrapped directly from an instance. Company and Team are built fresh from the offer's
 * counterparty and team ids on every access.
 */
using Models.Person.Driver;
using Models.Team;
using System;
using System.Linq;

namespace Models.Suppliers.Suspension
{
    public class DisplaySuspensionOffer
    {
        public int Id { get; set; }
        public SuspensionOffer Obj { get; set; }

        public DisplaySuspensionCompany Company => new DisplaySuspensionCompany(this.Obj.CounterpartyId);
        public DisplayTeam Team => new DisplayTeam(this.Obj.TeamId);
        public int Salary => Obj.Salary;
        public int Sponsorship => Obj.Sponsorship;
        public int YearEnd => Obj.YearEnd;
        public bool CanBeSigned => Obj.CanBeSigned;
        public Date StartDate => Obj.StartDate;
        public Date MakeDecision => Obj.MakeDecision;
        public bool Active => Obj.Active;
        public bool IsSigned => Obj.IsSigned;
        public ContractType Type => Obj.Type;
        public OfferStatus Status => Obj.Status;
        public double Progress => Obj.Progress;
        public SuspensionOffer Previous => Obj.Previous;

        public DisplaySuspensionOffer(int id)
        {
            Id = id;
            // Leaves Obj null when no offer matches, and then every property access throws.
            Obj = App.memory.SuspensionOffers.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Wraps the given instance without any lookup, so the offer need not be in any App.memory
        /// list.
        /// </summary>
        public DisplaySuspensionOffer(SuspensionOffer suspensionOffer)
        {
            Id = suspensionOffer.Id;
            Obj = suspensionOffer;
        }
    }
}
