/*
 * Read-only view of a StaffOffer taken from App.memory.StaffOffers, exposing the counterparty
 * staff, team, role, money terms, dates and status. Staff, Team and StaffRole build new Display
 * objects on each read.
 */
using Cache;
using Debug = System.Diagnostics.Debug;
using Models.Person.Driver;
using Models.Team;
using System;
using System.Linq;

namespace Models.Person.Staff
{
    public class DisplayStaffOffer
    {

        public int Id { get; set; }

        public StaffOffer Obj { get; set; }

        public DisplayStaff Staff => new DisplayStaff(Obj.CounterpartyId);

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);

        /// <summary>
        /// StaffRole in the offer is a role Id resolved through DisplayStaffRole, which throws if
        /// no role has that Id.
        /// </summary>
        public DisplayStaffRole StaffRole => new DisplayStaffRole(Obj.StaffRole);

        public int Salary => Obj.Salary;

        public int YearEnd => Obj.YearEnd;

        public int? SigningBonus => Obj.SigningBonus;

        public bool CanBeSigned => Obj.CanBeSigned;

        public Date StartDate => Obj.StartDate;

        public Date MakeDecision => Obj.MakeDecision;

        public bool Active => Obj.Active;

        public OfferStatus Status => Obj.Status;

        public double Progress => Obj.Progress;

        /// <summary>
        /// Links to the earlier offer in a negotiation chain, or null.
        /// </summary>
        public StaffOffer? Previous => Obj.Previous;

        private static Func<int, StaffOffer> Get { get => CacheFactory.Add<StaffOffer>("StaffOffer", App.memory.StaffOffers); }
        public DisplayStaffOffer(int id)
        {
            Id = id;
            // FirstOrDefault leaves Obj null when the Id is not found, and then every property
            // read throws NullReferenceException.
            Obj = App.memory.StaffOffers.FirstOrDefault(item => item.Id == id);
        }
        /// <summary>
        /// Wraps an offer instance already in hand without searching the list.
        /// </summary>
        public DisplayStaffOffer(StaffOffer offer)
        {
            Id = offer.Id;
            Obj = offer;
        }
    }
}
