/*
 * Editable view over a team-facing hydraulics offer from App.memory.TeamHydraulicsOffers, the same
 * collection that DisplayHydraulicsCompany.Offers reads. Most setters write straight to the shared
 * offer object, so changes to status, dates, progress, salary or the signing bonus take effect at
 * once in memory. PreviousOffer and Offer expose the raw objects through IOffer for code that
 * works on offers generically.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Models.Person.Driver;
using Models.Team;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayTeamHydraulicsOffer : IDisplayOffer
    {
        public int Id { get; set; }
        public HydraulicsOffer Obj { get; set; }
        public DisplayHydraulicsCompany Company => new(Obj.CounterpartyId);
        public DisplayTeam Team => new(Obj.TeamId);
        public int CounterpartyId => Obj.CounterpartyId;
        /// <summary>
        /// Resolved by building a company wrapper, which throws if CounterpartyId matches no
        /// hydraulics company.
        /// </summary>
        public string CounterpartyName => Company.Name;
        public int Salary { get => Obj.Salary; set => Obj.Salary = value; }
        public int? SigningBonus { get => Obj.SigningBonus; set => Obj.SigningBonus = value; }
        public int Sponsorship => Obj.Sponsorship;

        public int YearStart => Obj.YearStart;

        public int YearEnd => Obj.YearEnd;

        public bool CanBeSigned { get => Obj.CanBeSigned; set => Obj.CanBeSigned = value; }

        public Date StartDate { get => Obj.StartDate; set => Obj.StartDate = value; }
        public List<ContractBonus> Bonuses => Obj.Bonuses;

        public Date MakeDecision { get => Obj.MakeDecision; set => Obj.MakeDecision = value; }
        public Date DateNextOffer { get => Obj.DateNextOffer; set => Obj.DateNextOffer = value; }
        public bool Active { get => Obj.Active; set => Obj.Active = value; }
        public bool IsView { get => Obj.IsView; set => Obj.IsView = value; }
        public bool IsSigned { get => Obj.IsSigned; set => Obj.IsSigned = value; }
        public ContractType Type => Obj.Type;
        public OfferStatus Status { get => Obj.Status; set => Obj.Status = value; }
        public double Progress { get => Obj.Progress; set => Obj.Progress = value; }
        /// <summary>
        /// Holds the earlier offer object itself, not an id, so edits through it reach that earlier
        /// offer.
        /// </summary>
        public HydraulicsOffer Previous { get => Obj.Previous; set => Obj.Previous = value; }

        public IOffer PreviousOffer() => Previous;
        public IOffer Offer() => Obj;

        /// <summary>
        /// Always null here, because HydraulicsOffer defines no role.
        /// </summary>
        public Enum Role => Obj.Role;

        public DisplayTeamHydraulicsOffer(int id)
        {
            Id = id;
            // Obj stays null when no team offer has this id, and property reads then throw
            // NullReferenceException.
            Obj = App.memory.TeamHydraulicsOffers.FirstOrDefault(item => item.Id == id);
        }

        public DisplayTeamHydraulicsOffer(HydraulicsOffer hydraulicsOffer)
        {
            Id = hydraulicsOffer.Id;
            Obj = hydraulicsOffer;
        }
    }
}
