/*
 * Holds gearbox supply offers and two views of them: a read-only one drawn from
 * App.memory.GearboxOffers, and an editable IDisplayOffer over App.memory.TeamGearboxOffers. Each
 * view either looks up its offer by id or wraps a given instance, and setters write directly into
 * that shared object. Unlike the engine views, the editable view here cannot change Sponsorship or
 * Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Person.Driver;
using Models.Team;

namespace Models.Suppliers.Gearbox
{
    public class GearboxOffer : IOffer
    {
        public int Id { get; set; }
        public int CounterpartyId { get; set; }
        public int TeamId { get; set; }
        public int Salary { get; set; }
        public int? SigningBonus { get; set; }
        /// <summary>
        /// Left null unless assigned; nothing here creates the list.
        /// </summary>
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
        public bool IsSigned { get; set; }
        public ContractType Type { get; set; }
        public OfferStatus Status { get; set; }
        public double Progress { get; set; }
        /// <summary>
        /// Points to the offer this one follows, so earlier offers can be walked back through the
        /// chain.
        /// </summary>
        public GearboxOffer Previous { get; set; }
        /// <summary>
        /// Always null: gearbox offers carry no role.
        /// </summary>
        public Enum Role => null;
    }

    /// <summary>
    /// Read-only view; same data as DisplayTeamGearboxOffer but drawn from the GearboxOffers list.
    /// </summary>
    public class DisplayGearboxOffer
    {
        public int Id { get; set; }
        public GearboxOffer Obj { get; set; }
        /// <summary>
        /// A new company view is built, and its record looked up, on every read.
        /// </summary>
        public DisplayGearboxCompany Company =>
            new DisplayGearboxCompany(Obj.CounterpartyId);
        public DisplayTeam Team =>
            new DisplayTeam(Obj.TeamId);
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
        public GearboxOffer Previous => Obj.Previous;

        public DisplayGearboxOffer(int id)
        {
            Id = id; 
            // FirstOrDefault leaves Obj null for an unknown id, and every forwarding property then
            // throws NullReferenceException.
            Obj = App.memory.GearboxOffers
                .FirstOrDefault(item => item.Id == id);
        }

        public DisplayGearboxOffer(GearboxOffer gearboxOffer)
        {
            Id = gearboxOffer.Id; 
            Obj = gearboxOffer;
        }
    }

    /// <summary>
    /// Editable view used where an IDisplayOffer is needed; unlike DisplayGearboxOffer it reads
    /// from TeamGearboxOffers.
    /// </summary>
    public class DisplayTeamGearboxOffer : IDisplayOffer
    {
        public int Id { get; set; }
        public GearboxOffer Obj { get; set; }
        public DisplayGearboxCompany Company =>
            new DisplayGearboxCompany(Obj.CounterpartyId);
        public DisplayTeam Team =>
            new DisplayTeam(Obj.TeamId);
        public int CounterpartyId => Obj.CounterpartyId;
        public string CounterpartyName => Company.Name;
        public int Salary
        { get => Obj.Salary;
            set => Obj.Salary = value;
        }
        public int? SigningBonus
        { get => Obj.SigningBonus;
            set => Obj.SigningBonus = value;
        }
        public int Sponsorship => Obj.Sponsorship;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public bool CanBeSigned
        { get => Obj.CanBeSigned;
            set => Obj.CanBeSigned = value;
        }
        public Date StartDate
        { get => Obj.StartDate;
            set => Obj.StartDate = value;
        }
        public List<ContractBonus> Bonuses => Obj.Bonuses;
        public Date MakeDecision
        { get => Obj.MakeDecision;
            set => Obj.MakeDecision = value;
        }
        public Date DateNextOffer
        { get => Obj.DateNextOffer;
            set => Obj.DateNextOffer = value;
        }
        public bool Active
        { get => Obj.Active;
            set => Obj.Active = value;
        }
        public bool IsView
        { get => Obj.IsView;
            set => Obj.IsView = value;
        }
        public bool IsSigned
        { get => Obj.IsSigned;
            set => Obj.IsSigned = value;
        }
        public ContractType Type => Obj.Type;
        public OfferStatus Status
        { get => Obj.Status;
            set => Obj.Status = value;
        }

        public double Progress
        { get => Obj.Progress;
            set => Obj.Progress = value;
        }

        public GearboxOffer Previous
        {
            get => Obj.Previous; 
            set => Obj.Previous = value;
        }
        /// <summary>
        /// PreviousOffer and Offer hand out the stored objects themselves, typed as IOffer, so
        /// changes made through them show here too.
        /// </summary>
        public IOffer PreviousOffer() => Previous;
        public IOffer Offer() => Obj;
        public Enum Role => Obj.Role;
        public DisplayTeamGearboxOffer(int id)
        {
            Id = id;
            // Same lookup rule: an unknown id leaves Obj null.
            Obj = App.memory.TeamGearboxOffers
                .FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Takes the instance as is, without a list lookup; a null argument throws at
        /// gearboxOffer.Id.
        /// </summary>
        public DisplayTeamGearboxOffer(GearboxOffer gearboxOffer)
        {
            Id = gearboxOffer.Id;
            Obj = gearboxOffer;
        }
    }
}
