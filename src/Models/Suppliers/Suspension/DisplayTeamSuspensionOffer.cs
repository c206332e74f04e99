/*
 * Editable view over a SuspensionOffer from App.memory.TeamSuspensionOffers, built by id or around
 * an existing instance. It implements IDisplayOffer, so generic offer code can read and update a
 * suspension offer without knowing its type. Most properties write straight through to Obj, so
 * changes land in the stored offer; Company and Team are rebuilt from ids on each access.
 * DisplaySuspensionCompany.Offers produces these views by matching CounterpartyId to the company
 * id.
 */
using Models.Person.Driver;
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Suspension
{
    public class DisplayTeamSuspensionOffer : IDisplayOffer
    {
        public int Id { get; set; }
        public SuspensionOffer Obj { get; set; }
        public DisplaySuspensionCompany Company => new DisplaySuspensionCompany(this.Obj.CounterpartyId);
        public DisplayTeam Team => new DisplayTeam(this.Obj.TeamId);
        /// <summary>
        /// Read from the offer itself, so unlike CounterpartyName it needs no company lookup.
        /// </summary>
        public int CounterpartyId => Obj.CounterpartyId;
        public string CounterpartyName => this.Company.Name;
        public int Salary { get => Obj.Salary; set => Obj.Salary = value; }
        public int? SigningBonus { get => Obj.SigningBonus; set => Obj.SigningBonus = value; }
        public int Sponsorship => Obj.Sponsorship;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public bool CanBeSigned { get => Obj.CanBeSigned; set => Obj.CanBeSigned = value; }
        public Date StartDate { get => Obj.StartDate; set => Obj.StartDate = value; }
        public List<ContractBonus> Bonuses => Obj.Bonuses;
        public Date MakeDecision { get => Obj.MakeDecision; set => Obj.MakeDecision = value; }
        public Date DateNextOffer { get=>Obj.DateNextOffer; set=>Obj.DateNextOffer = value; }
        public bool Active { get => Obj.Active; set => Obj.Active = value; }
        public bool IsView { get => Obj.IsView; set => Obj.IsView = value; }
        public bool IsSigned { get => Obj.IsSigned; set => Obj.IsSigned = value; }
        public ContractType Type => Obj.Type;
        public OfferStatus Status { get => Obj.Status; set => Obj.Status = value; }
        public double Progress { get => Obj.Progress; set => Obj.Progress = value; }
        public SuspensionOffer Previous { get => Obj.Previous; set => Obj.Previous = value; }
        /// <summary>
        /// Returns the earlier offer in the chain as an IOffer, or null when there is none.
        /// </summary>
        public IOffer PreviousOffer()
        {
            return Previous;
        }
        public IOffer Offer()
        {
            // Gives interface callers the stored offer itself, so changes made through it persist.
            return Obj;
        }
        /// <summary>
        /// Always null, because SuspensionOffer defines Role as null.
        /// </summary>
        public Enum Role => Obj.Role;

        public DisplayTeamSuspensionOffer(int id)
        {
            Id = id;
            // Leaves Obj null when no team offer matches.
            Obj = App.memory.TeamSuspensionOffers.FirstOrDefault(item => item.Id == id);
        }
        public DisplayTeamSuspensionOffer(SuspensionOffer suspensionOffer)
        {
            Id = suspensionOffer.Id;
            Obj = suspensionOffer;
        }
    }
}
