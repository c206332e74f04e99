/*
 * Editable view of a brakes offer from the TeamBrakesOffers list, exposed through IDisplayOffer.
 * Negotiation fields such as salary, bonus, status, progress and dates write straight back to the
 * stored record, while the year range, sponsorship and type stay read-only.
 * DisplayBrakesCompany.Offers lists its offers through this class, and Offer and PreviousOffer
 * hand out the raw records for code that works on IOffer.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;

namespace Models.Suppliers.Brakes
{
    public class DisplayTeamBrakesOffer : IDisplayOffer
    {
        public int Id { get; set; }
        public BrakesOffer Obj { get; set; }
        public DisplayBrakesCompany Company { get { return new DisplayBrakesCompany(Obj.CounterpartyId); } }
        public Team.DisplayTeam Team { get { return new Team.DisplayTeam(Obj.TeamId); } }
        /// <summary>
        /// Read from the record, so it works even when the id matches no company.
        /// </summary>
        public int CounterpartyId { get { return Obj.CounterpartyId; } }
        public string CounterpartyName { get { return Company.Name; } }
        public int Salary { get { return Obj.Salary; } set { Obj.Salary = value; } }
        public int? SigningBonus { get { return Obj.SigningBonus; } set { Obj.SigningBonus = value; } }
        public int Sponsorship { get { return Obj.Sponsorship; } }
        public int YearStart { get { return Obj.YearStart; } }
        public int YearEnd { get { return Obj.YearEnd; } }
        public bool CanBeSigned { get { return Obj.CanBeSigned; } set { Obj.CanBeSigned = value; } }
        public Date StartDate { get { return Obj.StartDate; } set { Obj.StartDate = value; } }
        public List<ContractBonus> Bonuses { get { return Obj.Bonuses; } }
        public Date MakeDecision { get { return Obj.MakeDecision; } set { Obj.MakeDecision = value; } }
        public Date DateNextOffer { get { return Obj.DateNextOffer; } set { Obj.DateNextOffer = value; } }
        public bool Active { get { return Obj.Active; } set { Obj.Active = value; } }
        public bool IsView { get { return Obj.IsView; } set { Obj.IsView = value; } }
        public bool IsSigned { get { return Obj.IsSigned; } set { Obj.IsSigned = value; } }
        public ContractType Type { get { return Obj.Type; } }
        public OfferStatus Status { get { return Obj.Status; } set { Obj.Status = value; } }
        public double Progress { get { return Obj.Progress; } set { Obj.Progress = value; } }
        public BrakesOffer Previous { get { return Obj.Previous; } set { Obj.Previous = value; } }

        /// <summary>
        /// Null when this offer follows no earlier one.
        /// </summary>
        public IOffer PreviousOffer()
        {
            return Previous;
        }

        public IOffer Offer()
        {
            return Obj;
        }

        /// <summary>
        /// Forwards BrakesOffer.Role, which is always null.
        /// </summary>
        public System.Enum Role { get { return Obj.Role; } }

        public DisplayTeamBrakesOffer(int id)
        {
            Id = id;
            // Searches TeamBrakesOffers; Obj is null when nothing matches.
            Obj = App.memory.TeamBrakesOffers.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Shares the given record, so setters on this view change it directly.
        /// </summary>
        public DisplayTeamBrakesOffer(BrakesOffer brakesOffer)
        {
            Id = brakesOffer.Id;
            Obj = brakesOffer;
        }
    }
}
