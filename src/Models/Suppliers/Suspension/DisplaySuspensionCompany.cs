/*
 * Read/write view over one SuspensionCompany held in App.memory, found by id when constructed.
 * Most scalar properties write straight through to Obj. Related data (team, projects, offers,
 * contracts, orders, bans) is not cached: each access queries App.memory again and builds new
 * display wrappers. Logos live in a shared runtime list keyed by company id, so SetLogo on any
 * instance is seen by every instance for that company. Year sets which season Contracts reports.
 */
using Helpers;
using Helpers.Save;
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Models.Suppliers.Suspension
{
	public class DisplaySuspensionCompany : IDisplaySupplier
	{
		private static List<SupplierLogoResource> Logos
		{
			get
			{
				return App.runtime.Resources.SuspensionsLogos;
			}
		}

		public DisplayTeam Team
		{
			get
			{
				// A TeamId of zero or below means no team owns the company; callers such as Logo
				// and IsOwnedTeam rely on this null.
				if (this.Obj.TeamId <= 0)
				{
					return null;
				}
				return new DisplayTeam(this.Obj.TeamId, null);
			}
		}

		public DisplayTeamBuilding Building
		{
			get
			{
				// Null when there is no owning team or no building with that type code.
				return this.Team?.Buildings?.FirstOrDefault(item =>
					item.Type.LangCode == "SuspensionFactory");
			}
		}

		public bool IsOwnedTeam(int id)
		{
			// With no owning team the left side is null, so the result is false for every id.
			return this.Team?.Id == id;
		}

		public string Name
		{
			get
			{
				return this.Obj.Name;
			}
			set
			{
				this.Obj.Name = value;
			}
		}

		public int Reputation
		{
			get
			{
				return this.Obj.Reputation;
			}
			set
			{
				this.Obj.Reputation = value;
			}
		}

		public int Finance
		{
			get
			{
				return this.Obj.Finance;
			}
			set
			{
				this.Obj.Finance = value;
			}
		}

		public List<DisplaySuspensionProject> Projects
		{
			get
			{
				return
					(from item in App.memory.SuspensionProjects
						where item.CompanyId == this.Id
						select new DisplaySuspensionProject(item.Id)).ToList<DisplaySuspensionProject>();
			}
		}

		public IDisplaySupplierProject CurrentProject
		{
			get
			{
				// Takes the last matching project in list order; Last throws
				// InvalidOperationException if the company has no projects.
				return
					(from item in App.memory.SuspensionProjects
						where item.CompanyId == this.Id
						select new DisplaySuspensionProject(item.Id)).Last<DisplaySuspensionProject>();
			}
		}

		public IEnumerable<DisplayTeamSuspensionOffer> Offers
		{
			get
			{
				// Not materialised, so the query runs again on each enumeration and sees offers
				// added in between.
				return
					from item in App.memory.TeamSuspensionOffers
					where item.CounterpartyId == this.Id
					select new DisplayTeamSuspensionOffer(item.Id);
			}
		}

		public Brakes.InvestigatedType InvestigatedType
		{
			get
			{
				return this.Obj.InvestigatedType;
			}
			set
			{
				this.Obj.InvestigatedType = value;
			}
		}

		public Date LastInvestigatedDate
		{
			get
			{
				// Reading this has a side effect: an unset date is filled with the current game
				// date and stored on Obj, so later reads keep that date.
				return this.Obj.LastInvestigatedDate ??= App.memory.Date;
			}
			set
			{
				this.Obj.LastInvestigatedDate = value;
			}
		}

		public int Id { get; set; }
		public SuspensionCompany Obj { get; set; }
		/// <summary>
		/// Taken from the game date when the instance is built; the optional constructor argument
		/// overrides it to look at another season's contracts.
		/// </summary>
		public int Year { get; set; } = App.memory.Date.Year;

		public DisplaySuspensionCompany(int id, int? year = null)
		{
			this.Id = id;
			// First throws if no company has this id.
			this.Obj = App.memory.SuspensionCompanies.First(item => item.Id == id);
			if (year.HasValue)
			{
				this.Year = year.Value;
			}
		}

		public static T Icon<T>() where T : UnityEngine.Object
		{
			return Resources.Load<T>("Media/Icons/Factories/iSuspension");
		}

		public T Logo<T>() where T : UnityEngine.Object
		{
			if (this.Team != null)
			{
				// An owned company shows its team's logo and ignores any stored supplier logo.
				return this.Team.Logo<T>(100u, false);
			}

			var logoResource = Logos.FirstOrDefault(item =>
				item.ExternalId == this.Id);

			// Only Texture and Sprite are handled; any other T returns null.
			if (typeof(T) == typeof(Texture))
				return (Texture)logoResource?.Texture as T;
			if (typeof(T) == typeof(Sprite))
				return (Sprite)logoResource?.Texture as T;

			return null;
		}

		public IEnumerable<DisplaySuspensionContract> Contracts
		{
			get
			{
				// Keeps active contracts for this company whose year range contains Year, as
				// decided by IsBetween with its final flag set to true.
				return
					(from item in App.memory.SuspensionContracts
					where item.ComponentId == this.Id && item.Active &&
					        ExtUI.NumExtensions.IsBetween(this.Year, item.YearStart, item.YearEnd, true)
					select new DisplaySuspensionContract(item.Id)).ToList();
			}
		}

		public IEnumerable<DisplaySuspensionOrder> Orders
		{
			get
			{
				// Every order in memory is wrapped first and then filtered through its car
				// suspension, project and company, so each call resolves that chain for all
				// orders; completed orders are dropped.
				return
					(from item in
						from item in App.memory.SuspensionOrders
						select new DisplaySuspensionOrder(item.Id)
					where item.CarSuspension.Project.Company.Id == this.Id && !item.IsCompleted
					select item).ToList();
			}
		}

		public UnityEngine.Texture Logo()
		{
			return this.Logo<UnityEngine.Texture>();
		}

		public void SetLogo(UnityEngine.Texture2D texture)
		{
			var logo = Logos.FirstOrDefault(item =>
				item.ExternalId == this.Id);

			// Adds an entry the first time a company gets a logo and replaces the texture after
			// that, so each company id keeps one entry.
			if (logo == null)
			{
				Logos.Add(new SupplierLogoResource
				{
					ExternalId = this.Id,
					Texture = new SerializeTexture(texture)
				});
			}
			else
			{
				logo.Texture = new SerializeTexture(texture);
			}
		}

		public Dictionary<string, int> Banned(int year)
		{
			Dictionary<int, Dictionary<int, Dictionary<string, int>>> suspensionBanned = App.memory.SuspensionBanned;
			// Bans are nested by year, then company id; the inner map is returned as stored, so
			// edits to it change App.memory.
			if (suspensionBanned.ContainsKey(year) && suspensionBanned[year].ContainsKey(this.Id))
			{
				return suspensionBanned[year][this.Id];
			}
			// A fresh empty map that is not stored, so adding to it has no lasting effect.
			return new Dictionary<string, int>();
		}
	}
}
