/*
 * Stored offer between a suspension supplier and a team, with money terms, season range, key dates
 * and negotiation state. Previous links to an earlier offer, forming a chain that display views
 * expose as PreviousOffer.
 */
using Models.Person.Driver;
using System;
using System.Collections.Generic;

namespace Models.Suppliers.Suspension
{
    public class SuspensionOffer : IOffer
    {

        public int Id { get; set; }
        public int CounterpartyId { get; set; }
        public int TeamId { get; set; }
        public int Salary { get; set; }
        /// <summary>
        /// Nullable, so an offer can carry no signing bonus at all.
        /// </summary>
        public int? SigningBonus { get; set; }
		public List<ContractBonus> Bonuses { get; set; }
        public int Sponsorship { get; set; }
        public int YearStart { get; set; }
		public int YearEnd { get; set; }
        public bool CanBeSigned { get; set; }

        public Date StartDate { get; set; }
        public Date MakeDecision { get; set; }
        public Date DateNextOffer { get; set; }
        public bool Active { get; set; }
        public bool IsView { get; set; }
        /// <summary>
        /// Every new offer starts unsigned.
        /// </summary>
        public bool IsSigned { get; set; } = false;
        public ContractType Type { get; set; }
        public OfferStatus Status { get; set; }
        public double Progress { get; set; }
        public SuspensionOffer Previous { get ; set ; }

        /// <summary>
        /// Suspension offers carry no role, so this is always null.
        /// </summary>
        public Enum Role => null;
    }
}
