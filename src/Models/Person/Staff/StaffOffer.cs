/*
 * Stored negotiation offer to a staff member, which implements IOffer. It carries role, pay,
 * bonuses, contract years, decision dates, status and progress, and can link to an earlier offer.
 */
using Cache;
using Models.Person.Driver;
using System;
using System.Collections.Generic;

namespace Models.Person.Staff
{
    public class StaffOffer : ICache, IOffer
    {
        public int Id { get; set; }

        public int CounterpartyId { get; set; }

        public int TeamId { get; set; }

        /// <summary>
        /// Holds a StaffRole Id, which the display classes resolve with DisplayStaffRole.
        /// </summary>
        public int StaffRole { get; set; }

        public int Salary { get; set; }

        public int YearStart { get; set; }

        public int YearEnd { get; set; }

        public int? SigningBonus { get; set; }

        public List<ContractBonus> Bonuses { get; set; }

        public bool CanBeSigned { get; set; }

        public Date StartDate { get; set; }

        public Date MakeDecision { get; set; }

        public Date DateNextOffer { get; set; }

        public bool Active { get; set; }

        public bool IsSigned { get; set; }

        public bool IsView { get; set; }

        public OfferStatus Status { get; set; }

        public double Progress { get; set; }

        /// <summary>
        /// Points to the earlier offer in the same negotiation, so a chain of counter-offers can be
        /// walked back.
        /// </summary>
        public StaffOffer? Previous { get; set; }

        /// <summary>
        /// Always null, since staff roles are held as the StaffRole Id instead.
        /// </summary>
        public Enum? Role => null;
    }
}
