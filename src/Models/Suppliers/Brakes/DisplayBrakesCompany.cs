/*
 * Presents a stored brakes company to the interface. The constructor finds the record by id and
 * simple fields pass through. Team, building, projects, offers, contracts, orders and bans are all
 * derived from shared game memory on each access. Ownership depends on the record's TeamId: an
 * owned company shows its team's logo and building. Contracts use the Year given at construction,
 * which defaults to the current game year.
 */
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Helpers.Save;
using Models.Car;
using Models.Team;
using UnityEngine;

namespace Models.Suppliers.Brakes
{
    public class DisplayBrakesCompany : IDisplaySupplier
    {
        public int Id { get; set; }
        /// <summary>
        /// A TeamId of zero or less means no owning team, which gives null here and in Building.
        /// </summary>
        public DisplayTeam Team { get { return Obj.TeamId > 0 ? new DisplayTeam(Obj.TeamId) : null; } }
        public DisplayTeamBuilding Building { get { return Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "BrakesFactory"); } }

        public bool IsOwnedTeam(int id)
        {
            return Team?.Id == id;
        }

        public string Name { get { return Obj.Name; } set { Obj.Name = value; } }
        public int Reputation { get { return Obj.Reputation; } set { Obj.Reputation = value; } }
        public int Finance { get { return Obj.Finance; } set { Obj.Finance = value; } }
        public IEnumerable<DisplayBrakesProject> Projects { get { return App.memory.BrakesProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayBrakesProject(item.Id)); } }
        /// <summary>
        /// The last matching project in memory order counts as current; Last throws
        /// InvalidOperationException when the company has no projects.
        /// </summary>
        public IDisplaySupplierProject CurrentProject { get { return App.memory.BrakesProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayBrakesProject(item.Id)).Last(); } }
        public IEnumerable<DisplayTeamBrakesOffer> Offers { get { return App.memory.TeamBrakesOffers.Where(item => item.CounterpartyId == Id).Select(item => new DisplayTeamBrakesOffer(item.Id)); } }
        public InvestigatedType InvestigatedType { get { return Obj.InvestigatedType; } set { Obj.InvestigatedType = value; } }
        /// <summary>
        /// Reading a null date stores the current game date into the record, so the first read also
        /// writes.
        /// </summary>
        public Date LastInvestigatedDate { get { return Obj.LastInvestigatedDate ??= App.memory.Date; } set { Obj.LastInvestigatedDate = value; } }
        public BrakesCompany Obj { get; set; }

        public static T Icon<T>() where T : Object
        {
            return Resources.Load<T>("Media/Icons/Factories/iBrakes");
        }

        /// <summary>
        /// A team-owned company shows the team logo. Otherwise the custom logo for this id is used,
        /// and null is returned when none is stored or when T is neither Texture nor Sprite.
        /// </summary>
        public T Logo<T>() where T : Object
        {
            if (Team != null) return Team.Logo<T>(100);
            var logo = Logos.FirstOrDefault(item => item.ExternalId == Id);
            if(typeof(T) == typeof(Texture)) return (Texture)logo?.Texture as T;
            if (typeof(T) == typeof(Sprite)) return (Sprite)logo?.Texture as T;
            return null;
        }

        public Texture Logo()
        {
            return Logo<Texture>();
        }

        public void SetLogo(Texture2D texture)
        {
            var logo = Logos.FirstOrDefault(item => item.ExternalId == Id);
            if (logo == null) Logos.Add(new SupplierLogoResource { ExternalId = Id, Texture = new SerializeTexture(texture) });
            else logo.Texture = new SerializeTexture(texture);
        }

        public IEnumerable<DisplayBrakesContract> Contracts { get { return App.memory.BrakesContracts.Where(item => item.ComponentId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayBrakesContract(item.Id)).ToList(); } }
        /// <summary>
        /// Wraps every order in memory before filtering, then keeps the uncompleted ones whose car
        /// brakes project belongs to this company.
        /// </summary>
        public IEnumerable<DisplayBrakesOrder> Orders { get { return App.memory.BrakesOrders.Select(item => new DisplayBrakesOrder(item.Id)).Where(item => item.CarBrakes.Project.Company.Id == Id && !item.IsCompleted).ToList(); } }
        /// <summary>
        /// Bans are kept per year, then per company id. A missing level yields a new empty
        /// dictionary that is not stored, so changes made to it are lost.
        /// </summary>
        public Dictionary<string, int> Banned(int year)
        {
            return App.memory.BrakesBanned.ContainsKey(year) && App.memory.BrakesBanned[year].ContainsKey(Id) ? App.memory.BrakesBanned[year][Id] : new Dictionary<string, int>();
        }
        public int Year { get; set; } = App.memory.Date.Year;
        private static List<SupplierLogoResource> Logos { get { return App.runtime.Resources.BrakesLogos; } }

        public DisplayBrakesCompany(int id, int? year = null)
        {
            Id = id;
            // Obj stays null when no company has this id, and the pass-through members then throw
            // NullReferenceException.
            Obj = App.memory.BrakesCompanies.FirstOrDefault(item => item.Id == id);
            if (year.HasValue) Year = year.Value;
        }
    }
}
