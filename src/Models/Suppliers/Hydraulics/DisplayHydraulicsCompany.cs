/*
 * Presents one stored hydraulics supplier and exposes its name, reputation and finance by writing
 * straight through to Obj. Projects, offers, active contracts, open orders and yearly bans are
 * looked up in App.memory by this company's Id each time they are read. Each lookup wraps the
 * matches in new display objects. Year, taken from the game date unless the constructor is given
 * one, decides which contracts count. The logo comes from the owning team if there is one,
 * otherwise from a static list shared across instances.
 */
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Helpers.Save;
using Models.Suppliers.Brakes;
using Models.Team;
using UnityEngine;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayHydraulicsCompany : IDisplaySupplier
    {
        public int Id { get; set; }

        /// <summary>
        /// A TeamId of zero or less means the company has no team; otherwise a new DisplayTeam is
        /// built on every read.
        /// </summary>
        public DisplayTeam Team => Obj.TeamId > 0 ? new(Obj.TeamId) : null;

        /// <summary>
        /// Returns the owning team's building coded HydraulicsFactory, or null if there is no team
        /// or no such building.
        /// </summary>
        public DisplayTeamBuilding Building => Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "HydraulicsFactory");

        public bool IsOwnedTeam(int id)
        {
            return Team?.Id == id;
        }

        public string Name { get => Obj.Name; set => Obj.Name = value; }
        public int Reputation { get => Obj.Reputation; set => Obj.Reputation = value; }
        public int Finance { get => Obj.Finance; set => Obj.Finance = value; }

        public List<DisplayHydraulicsProject> Projects
        {
            get
            {
                // Kept in memory-list order, which CurrentProject depends on.
                return App.memory.HydraulicsProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayHydraulicsProject(item.Id)).ToList();
            }
        }

        public IDisplaySupplierProject CurrentProject
        {
            get
            {
                // The last matching project is treated as current; Last() throws when the company
                // has no projects.
                return App.memory.HydraulicsProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayHydraulicsProject(item.Id)).Last();
            }
        }

        /// <summary>
        /// Matched on the offer's CounterpartyId and evaluated lazily on each enumeration.
        /// </summary>
        public IEnumerable<DisplayTeamHydraulicsOffer> Offers => App.memory.TeamHydraulicsOffers.Where(item => item.CounterpartyId == Id).Select(item => new DisplayTeamHydraulicsOffer(item.Id));

        public InvestigatedType InvestigatedType { get => Obj.InvestigatedType; set => Obj.InvestigatedType = value; }
        public HydraulicsCompany Obj { get; set; }
        /// <summary>
        /// Contracts whose YearStart to YearEnd span does not cover this year are left out of
        /// Contracts.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;

        public DisplayHydraulicsCompany(int id, int? year = null)
        {
            Id = id;
            // Throws InvalidOperationException for an unknown id rather than leaving Obj null.
            Obj = App.memory.HydraulicsCompanies.First(item => item.Id == id);
            if (year != null)
                Year = (int)year;
        }

        public static T Icon<T>() where T : UnityEngine.Object
        {
            return Resources.Load<T>("Media/Icons/Factories/iHydraulics");
        }

        public T Logo<T>() where T : UnityEngine.Object
        {
            // A team's logo takes precedence over any stored supplier logo.
            if (Team != null)
                return Team.Logo<T>();

            var logo = Logos.FirstOrDefault(item => item.ExternalId == Id);
            // Only Texture and Sprite are handled; other types, or no stored logo, give null.
            if (typeof(T) == typeof(Texture))
                return (Texture)logo?.Texture as T;

            if (typeof(T) == typeof(Sprite))
                return (Sprite)logo?.Texture as T;

            return null;
        }
        public Texture Logo()
        {
            return Logo<Texture>();
        }

        public void SetLogo(Texture2D texture)
        {
            // Replaces the texture of an existing entry for this Id, or appends a new entry, so
            // each company keeps one logo entry.
            var logo = Logos.FirstOrDefault(item => item.ExternalId == Id);
            if (logo == null)
            {
                Logos.Add(new SupplierLogoResource
                {
                    ExternalId = Id,
                    Texture = new SerializeTexture(texture)
                });
                return;
            }

            logo.Texture = new SerializeTexture(texture);
        }

        public IEnumerable<DisplayHydraulicsContract> Contracts
        {
            get
            {
                // Example: with Year 2025, an active contract for this company running 2024 to
                // 2026 is included, while an inactive one is not.
                return App.memory.HydraulicsContracts.Where(item => item.ComponentId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayHydraulicsContract(item.Id)).ToList();
            }
        }

        public IEnumerable<DisplayHydraulicsOrder> Orders
        {
            get
            {
                // Each stored order is wrapped first because the company is reached through its
                // car hydraulics project; completed orders are excluded.
                return App.memory.HydraulicsOrders.Select(item => new DisplayHydraulicsOrder(item.Id)).Where(item => item.CarHydraulics.Project.Company.Id == Id && !item.IsCompleted).ToList();
            }
        }

        public Date LastInvestigatedDate
        {
            get
            {
                // The first read stores the current game date when none is set, so later reads
                // return that same date.
                return Obj.LastInvestigatedDate ??= App.memory.Date;
            }

            set
            {
                Obj.LastInvestigatedDate = value;
            }
        }

        public Dictionary<string, int> Banned(int year)
        {
            var supplierBanned = App.memory.HydraulicsBanned;
            // A hit returns the stored inner dictionary, so changes to it persist; a miss returns
            // a new empty dictionary that is never saved.
            if (supplierBanned.ContainsKey(year) && supplierBanned[year].ContainsKey(Id))
                return supplierBanned[year][Id];

            return new Dictionary<string, int>();
        }

        /// <summary>
        /// Shared by every instance through App.runtime.
        /// </summary>
        private static List<SupplierLogoResource> Logos => App.runtime.Resources.HydraulicsLogos;
    }
}
