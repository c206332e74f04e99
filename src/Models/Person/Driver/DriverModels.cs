/*
 * Holds data records and display wrappers for driver contracts, offers, opinions, skills and
 * talent-change rules. Each Display* class keeps an id and the underlying record in Obj and
 * exposes its fields as properties. Setters write straight through to that record. Related
 * drivers, teams and skills are built new on every read from the stored ids. Records come either
 * from a function returned by CacheFactory.Add under a key, or from a linear search of the lists
 * in App.memory. The talent-condition classes give, for each age band, the chance and range of a
 * talent rise or fall.
 */
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Person.Driver
{
    /// <summary>
    /// Every property except Id reads or writes through Obj, so Obj must be set before any of them
    /// are used.
    /// </summary>
    public class DisplayDriverContract
    {
        /// <summary>
        /// Each read calls CacheFactory.Add with the "DriverContract" key and the memory list, and
        /// the function it returns maps an id to a contract.
        /// </summary>
        private static Func<int, DriverContract> Get =>
            Cache.CacheFactory.Add("DriverContract", App.memory.DriverContracts);

        public int Id { get; set; } = 0;
        public DriverContract Obj { get; set; }

        /// <summary>
        /// Builds a new DisplayDriver from the contract's DriverId on every access.
        /// </summary>
        public DisplayDriver Driver => new(Obj.DriverId);

        public DisplayTeam Team
        {
            get
            {
                // A TeamId of zero or less means the contract has no team, so this returns null
                // and callers must check for it.
                return Obj.TeamId > 0 ? new DisplayTeam(Obj.TeamId) : null;
            }
        }

        public DriverRole DriverRole => Obj.DriverRole;
        public bool TempContract => Obj.TempContract;

        public ContractType Type => Obj.Type;
        public int YearStart => Obj.YearStart;

        public int YearEnd
        {
            get { return Obj.YearEnd; }
            set { Obj.YearEnd = value; }
        }

        public bool IsRetire => Obj.IsRetire;

        public int Salary
        {
            get { return Obj.Salary; }
            set { Obj.Salary = value; }
        }
        public int Sponsorship
        {
            get { return Obj.Sponsorship; }
            set { Obj.Sponsorship = value; }
        }
        public int SigningBonus => Obj.SigningBonus;
        public List<ContractBonus> Bonuses => Obj.Bonuses;
        public List<DriverCondition> Conditions => Obj.Conditions;

        public bool Active
        {
            get { return Obj.Active; }
            set { Obj.Active = value; }
        }

        /// <summary>
        /// Id comes from the record itself, so Id and Obj.Id match.
        /// </summary>
        public DisplayDriverContract(DriverContract obj)
        {
            Id = obj.Id;
            Obj = obj;
        }

        /// <summary>
        /// Gets the record through the cached lookup function for this id.
        /// </summary>
        public DisplayDriverContract(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }


    /// <summary>
    /// Предложение водителю
    /// </summary>
    public class DriverOffer : Cache.ICache, IOffer
    {
        public int Id { get; set; }

        /// <summary>
        /// Контрагент - кто делает предложение
        /// </summary>
        public int CounterpartyId { get; set; }

        /// <summary>
        /// Команда, куда переходит водитель
        /// </summary>
        public int TeamId { get; set; }

        public DriverRole DriverRole { get; set; }
        public int Salary { get; set; }
        public int Sponsorship { get; set; }
        public int YearStart { get; set; }
        public int YearEnd { get; set; }
        /// <summary>
        /// Nullable, unlike the other money fields.
        /// </summary>
        public int? SigningBonus { get; set; }
        public List<ContractBonus> Bonuses { get; set; }
        public List<DriverCondition> Conditions { get; set; }
        public bool CanBeSigned { get; set; }
        public Date StartDate { get; set; }
        public Date MakeDecision { get; set; }
        public Date DateNextOffer { get; set; }
        public int NumberOffers { get; set; }
        public bool Active { get; set; }
        public bool IsSigned { get; set; }
        public bool IsView { get; set; }
        public OfferStatus Status { get; set; }
        public double Progress { get; set; }
        /// <summary>
        /// Links to an earlier offer, which DisplayTeamDriverOffer.PreviousOffer exposes.
        /// </summary>
        public DriverOffer Previous { get; set; }

        /// <summary>
        /// Returns DriverRole as an Enum, as IOffer requires.
        /// </summary>
        public Enum Role => DriverRole;
    }


    /// <summary>
    /// Предложение водителю
    /// </summary>
    public class DisplayDriverOffer
    {
        public int Id { get; set; } = 0;
        public DriverOffer Obj { get; set; }

        /// <summary>
        /// The driver is built from CounterpartyId, so on this offer the counterparty is the
        /// driver.
        /// </summary>
        public DisplayDriver Driver => new(Obj.CounterpartyId);

        /// <summary>
        /// Unlike DisplayDriverContract.Team, there is no zero check here, so a DisplayTeam is
        /// built for any TeamId.
        /// </summary>
        public DisplayTeam Team => new(Obj.TeamId);
        public DriverRole DriverRole => Obj.DriverRole;
        public int Salary => Obj.Salary;
        public int Sponsorship => Obj.Sponsorship;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public int? SigningBonus => Obj.SigningBonus;
        public List<ContractBonus> Bonuses => Obj.Bonuses;
        public List<DriverCondition> Conditions => Obj.Conditions;
        public bool CanBeSigned => Obj.CanBeSigned;
        public Date StartDate => Obj.StartDate;
        public Date MakeDecision => Obj.MakeDecision;
        public Date DateNextOffer => Obj.DateNextOffer;
        public int NumberOffers => Obj.NumberOffers;

        /// <summary>
        /// This is the only property in this class that can be written. The others are read-only.
        /// </summary>
        public bool Active
        {
            get { return Obj.Active; }
            set { Obj.Active = value; }
        }
        public OfferStatus Status => Obj.Status;
        public double Progress => Obj.Progress;
        public DriverOffer Previous => Obj.Previous;

        private static Func<int, DriverOffer> Get =>
            Cache.CacheFactory.Add("DriverOffer", App.memory.DriverOffers);

        /// <summary>
        /// Finds the first offer with this id by scanning App.memory.DriverOffers. If none matches,
        /// Obj is null and every property except Id throws a NullReferenceException.
        /// </summary>
        public DisplayDriverOffer(int id)
        {
            Id = id;
            Obj = App.memory.DriverOffers.FirstOrDefault(item => item.Id == id);
        }
    }


    /// <summary>
    /// Предложение водителю
    /// </summary>
    public class DisplayTeamDriverOffer : IDisplayOffer
    {
        /// <summary>
        /// Team-side view of a DriverOffer taken from App.memory.TeamDriverOffers. Most properties
        /// here are writable through Obj, so changes go straight to the stored offer.
        /// </summary>
        public int Id { get; set; } = 0;
        public DriverOffer Obj { get; set; }

        public DisplayDriver Driver => new(Obj.CounterpartyId);

        public DisplayTeam Team => new(Obj.TeamId);
        public int CounterpartyId => Obj.CounterpartyId;
        /// <summary>
        /// Builds a DisplayDriver on every read just to get the name.
        /// </summary>
        public string CounterpartyName => Driver.Name;

        public DriverRole DriverRole
        {
            get { return Obj.DriverRole; }
            set { Obj.DriverRole = value; }
        }

        public int Salary
        {
            get { return Obj.Salary; }
            set { Obj.Salary = value; }
        }

        public int Sponsorship => Obj.Sponsorship;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;
        public int? SigningBonus
        {
            get { return Obj.SigningBonus; }
            set { Obj.SigningBonus = value; }
        }

        public List<ContractBonus> Bonuses => Obj.Bonuses;
        public List<DriverCondition> Conditions => Obj.Conditions;

        public bool CanBeSigned
        {
            get { return Obj.CanBeSigned; }
            set { Obj.CanBeSigned = value; }
        }
        public Date StartDate
        {
            get { return Obj.StartDate; }
            set { Obj.StartDate = value; }
        }
        public Date MakeDecision
        {
            get { return Obj.MakeDecision; }
            set { Obj.MakeDecision = value; }
        }
        public Date DateNextOffer
        {
            get { return Obj.DateNextOffer; }
            set { Obj.DateNextOffer = value; }
        }
        public int NumberOffers
        {
            get { return Obj.NumberOffers; }
            set { Obj.NumberOffers = value; }
        }
        public bool Active
        {
            get { return Obj.Active; }
            set { Obj.Active = value; }
        }
        public bool IsSigned
        {
            get { return Obj.IsSigned; }
            set { Obj.IsSigned = value; }
        }

        public bool IsView
        {
            get { return Obj.IsView; }
            set { Obj.IsView = value; }
        }

        public OfferStatus Status
        {
            get { return Obj.Status; }
            set { Obj.Status = value; }
        }
        public double Progress
        {
            get { return Obj.Progress; }
            set { Obj.Progress = value; }
        }
        public DriverOffer Previous
        {
            get { return Obj.Previous; }
            set { Obj.Previous = value; }
        }

        /// <summary>
        /// Returns null when there is no earlier offer.
        /// </summary>
        public IOffer PreviousOffer()
        {
            return Previous;
        }

        public IOffer Offer()
        {
            // Returns the stored record itself, so changes made to it affect this wrapper.
            return Obj;
        }

        /// <summary>
        /// Delegates to DriverOffer.Role, which is DriverRole as an Enum.
        /// </summary>
        public Enum Role => Obj.Role;

        private static Func<int, DriverOffer> Get =>
            Cache.CacheFactory.Add("TeamDriverOffer", App.memory.TeamDriverOffers);

        /// <summary>
        /// Uses the same linear search as DisplayDriverOffer but over TeamDriverOffers. Obj is null
        /// when the id is missing.
        /// </summary>
        public DisplayTeamDriverOffer(int id)
        {
            Id = id;
            Obj = App.memory.TeamDriverOffers.FirstOrDefault(item => item.Id == id);
        }
    }

    /// <summary>
    /// Plain record that links a manager to a driver with an opinion type.
    /// </summary>
    public class DriverOpinion
    {
        public int Id { get; set; }
        public int ManagerId { get; set; }
        public int DriverId { get; set; }
        public OpinionType OpinionType { get; set; }
    }

    [Serializable]
    public class DriverSkill : Cache.ICache
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        public int SkillId { get; set; }
        /// <summary>
        /// The driver's level in the skill named by SkillId.
        /// </summary>
        public ParameterValue Value { get; set; }
    }

    public class DisplayDriverSkill
    {
        /// <summary>
        /// Cached lookup registered under the "DriverSkill" key.
        /// </summary>
        private static Func<int, DriverSkill> Get =>
            Cache.CacheFactory.Add("DriverSkill", App.memory.DriverSkills);

        public int Id { get; set; }
        public DriverSkill Obj { get; set; }
        /// <summary>
        /// Name and LangCode each build a new DisplaySkill from SkillId on every read.
        /// </summary>
        public string Name => Skill.Name;

        public DisplayDriver Driver => new(Obj.DriverId);
        public string LangCode => Skill.LangCode;
        public DisplaySkill Skill => new(Obj.SkillId);

        public ParameterValue Value
        {
            get { return Obj.Value; }
            set { Obj.Value = value; }
        }

        /// <summary>
        /// Passes the optional date on to ParameterValue. When it is omitted, null is passed.
        /// </summary>
        public void ClearChanges(Date date = null)
        {
            Value.ClearChanges(date);
        }

        public DisplayDriverSkill(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
    /// <summary>
    /// BaseDriverTalent.DriverTalentValue applies the change when Chance is at least a roll from 0
    /// to 100. It then picks an amount from Min to Max inclusive and counts it in tenths.
    /// </summary>
    public class DriverTalentChangeCondition
    {
        public int Chance { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
    }

    /// <summary>
    /// An age band from Min to Max. Fall or Grow can be null, and then no change happens in that
    /// direction, because the null-conditional comparison is false.
    /// </summary>
    public class DriverTalentAgeCondition
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public DriverTalentChangeCondition Fall { get; set; }
        public DriverTalentChangeCondition Grow { get; set; }
    }

    public class DriverTalentCondition
    {
        /// <summary>
        /// Matched against a talent class's type name to find that talent's rules.
        /// </summary>
        public string Name { get; set; }
        public List<DriverTalentAgeCondition> Ages { get; set; }
    }
}
