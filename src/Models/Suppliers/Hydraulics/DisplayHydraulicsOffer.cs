/*
 * Read-only view over a hydraulics offer from App.memory.HydraulicsOffers; Company resolves
 * CounterpartyId to a new company wrapper on each access.
 */
using System;
using System.Linq;
using Models.Person.Driver;
using Models.Team;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayHydraulicsOffer
    {
        public int Id { get; set; }
        public HydraulicsOffer Obj { get; set; }
        public DisplayHydraulicsCompany Company => new(Obj.CounterpartyId);
        public DisplayTeam Team => new(Obj.TeamId);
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
        public HydraulicsOffer Previous => Obj.Previous;

        public DisplayHydraulicsOffer(int id)
        {
            Id = id;
            // FirstOrDefault leaves Obj null when no offer matches, and any property read then
            // throws NullReferenceException.
            Obj = App.memory.HydraulicsOffers.FirstOrDefault(item => item.Id == id);
        }

        public DisplayHydraulicsOffer(HydraulicsOffer hydraulicsOffer)
        {
            // Wraps the given offer object directly, with no lookup in memory.
            Id = hydraulicsOffer.Id;
            Obj = hydraulicsOffer;
        }
    }
}
