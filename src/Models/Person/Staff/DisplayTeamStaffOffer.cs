/*
 * Exposes a StaffOffer from App.memory.TeamStaffOffers through IDisplayOffer so the offer screens
 * can work with staff offers. Most properties read and write straight through to the stored offer,
 * so edits made via this view change the shared record. Staff, Team and StaffRole are rebuilt on
 * each read.
 */
using Cache;
using Debug = System.Diagnostics.Debug;
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;

namespace Models.Person.Staff
{
    public class DisplayTeamStaffOffer : IDisplayOffer
    {

        public int Id { get; set; }

        public StaffOffer Obj { get; set; }

        public DisplayStaff Staff => new DisplayStaff(Obj.CounterpartyId);

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);

        public int CounterpartyId => Obj.CounterpartyId;

        /// <summary>
        /// Each read constructs a DisplayStaff, and so runs a cache lookup, just to get the name.
        /// </summary>
        public string CounterpartyName => Staff.Name;

        public DisplayStaffRole StaffRole => new DisplayStaffRole(Obj.StaffRole);

        public int Salary { get => Obj.Salary; set => Obj.Salary = value; }

        public int YearStart => Obj.YearStart;

        public int YearEnd => Obj.YearEnd;

        public int? SigningBonus { get => Obj.SigningBonus; set => Obj.SigningBonus = value; }

        public bool CanBeSigned { get => Obj.CanBeSigned; set => Obj.CanBeSigned = value; }

        public Date StartDate { get => Obj.StartDate; set => Obj.StartDate = value; }

        /// <summary>
        /// Returns the offer's own list, so adding or removing bonuses through it changes the
        /// stored offer.
        /// </summary>
        public List<ContractBonus> Bonuses => Obj.Bonuses;

        public Date MakeDecision { get => Obj.MakeDecision; set => Obj.MakeDecision = value; }

        public Date DateNextOffer { get => Obj.DateNextOffer; set => Obj.DateNextOffer = value; }

        public bool Active { get => Obj.Active; set => Obj.Active = value; }

        public bool IsSigned { get => Obj.IsSigned; set => Obj.IsSigned = value; }

        public bool IsView { get => Obj.IsView; set => Obj.IsView = value; }

        public OfferStatus Status { get => Obj.Status; set => Obj.Status = value; }

        public double Progress { get => Obj.Progress; set => Obj.Progress = value; }

        public StaffOffer? Previous { get => Obj.Previous; set => Obj.Previous = value; }

        /// <summary>
        /// Hands back the previous offer as IOffer, which is null when the offer has no
        /// predecessor.
        /// </summary>
        public IOffer PreviousOffer() => Previous;

        /// <summary>
        /// Returns the wrapped record itself as IOffer.
        /// </summary>
        public IOffer? Offer() => Obj;

        /// <summary>
        /// StaffOffer.Role always returns null, so this is null for every staff offer.
        /// </summary>
        public Enum? Role => Obj.Role;

        private static Func<int, StaffOffer> Get { get => CacheFactory.Add<StaffOffer>("TeamStaffOffer", App.memory.TeamStaffOffers); }


        public DisplayTeamStaffOffer(int id)
        {
            Id = id;
            // Obj stays null when no team staff offer has this Id, and member access then throws
            // NullReferenceException.
            Obj = App.memory.TeamStaffOffers.FirstOrDefault(item => item.Id == id);
        }
        /// <summary>
        /// Wraps an offer instance directly, keeping its Id.
        /// </summary>
        public DisplayTeamStaffOffer(StaffOffer offer)
        {
            Id = offer.Id;
            Obj = offer;
        }
    }
}
