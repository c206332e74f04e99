/*
 * Read-only view of an offer from the BrakesOffers list, found by id or passed in directly. Only
 * the terms and status pass through, and company and team wrappers are built on demand.
 */
using System.Linq;
using Models.Person.Driver;

namespace Models.Suppliers.Brakes
{
    public class DisplayBrakesOffer 
    {
        public int Id { get; set; }
        public BrakesOffer Obj { get; set; }
        public DisplayBrakesCompany Company { get { return new DisplayBrakesCompany(Obj.CounterpartyId); } }
        public Team.DisplayTeam Team { get { return new Team.DisplayTeam(Obj.TeamId); } }
        public int Salary { get { return Obj.Salary; } }
        public int Sponsorship { get { return Obj.Sponsorship; } }
        public int YearEnd { get { return Obj.YearEnd; } }
        public bool CanBeSigned { get { return Obj.CanBeSigned; } }
        public Date StartDate { get { return Obj.StartDate; } }
        public Date MakeDecision { get { return Obj.MakeDecision; } }
        public bool Active { get { return Obj.Active; } }
        public bool IsSigned { get { return Obj.IsSigned; } }
        public ContractType Type { get { return Obj.Type; } }
        public OfferStatus Status { get { return Obj.Status; } }
        public double Progress { get { return Obj.Progress; } }
        public BrakesOffer Previous { get { return Obj.Previous; } }


        public DisplayBrakesOffer(int id)
        {
            Id = id;
            // Searches BrakesOffers, not TeamBrakesOffers. When nothing matches, Obj is null and
            // every property except Id throws.
            Obj = App.memory.BrakesOffers.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Used when the record is already at hand, so no lookup is needed.
        /// </summary>
        public DisplayBrakesOffer(BrakesOffer brakesOffer)
        {
            Id = brakesOffer.Id;
            Obj = brakesOffer;
        }
    }
}
