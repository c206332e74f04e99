/*
 * Wraps a stored sponsor record for display and editing. The constructor finds the record by id
 * through a cache lookup. Name, finance and reputation read and write straight through to that
 * record. Logos, current contracts and open offers are computed on each access from shared game
 * memory and runtime resources, and contracts are filtered by the Year chosen at construction,
 * which defaults to the current game year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Helpers.Save;
using Models.Team;

namespace Models.Sponsor
{
    public class DisplaySponsor
    {
        public int Id { get; set; }
        public Sponsor Obj { get; set; }

        public string Name { get { return Obj.Name; } set { Obj.Name = value; } }
        public int Finance { get { return Obj.Finance; } set { Obj.Finance = value; } }
        public int Reputation { get { return Obj.Reputation; } set { Obj.Reputation = value; } }
        /// <summary>
        /// TC is a marker type that selects the light or dark variant. A custom logo stored under
        /// this sponsor's id and TC's type name wins when T is Texture or Sprite; otherwise the
        /// built-in resource is loaded, so a sponsor named "Red Star" with ILight resolves to
        /// Media/Logo/LogoSponsor/LS-Red_Star-L. Any other TC throws ArgumentOutOfRangeException.
        /// </summary>
        public T Logo<T, TC>() where T : UnityEngine.Object
        {
            var logo = SponsorLogos.FirstOrDefault(item => item.ExternalId == Id && item.Type == typeof(TC).Name);
            if (logo != null)
            {
                if (typeof(T) == typeof(UnityEngine.Texture)) return (UnityEngine.Texture)logo.Texture as T;
                if (typeof(T) == typeof(UnityEngine.Sprite)) return (UnityEngine.Sprite)logo.Texture as T;
            }
            
            if(typeof(TC) == typeof(ILight)) return UnityEngine.Resources.Load<T>("Media/Logo/LogoSponsor/LS-" + Obj.Name.Replace(" ", "_") + "-L");
            if(typeof(TC) == typeof(IDark)) return UnityEngine.Resources.Load<T>("Media/Logo/LogoSponsor/LS-" + Obj.Name.Replace(" ", "_") + "-D");

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Overwrites or adds the custom logo keyed by id and T's type name. T must be the same
        /// marker type that Logo later receives as TC, or the image will not be found.
        /// </summary>
        public void SetLogo<T>(UnityEngine.Texture2D texture)
        {
            var logo = SponsorLogos.FirstOrDefault(item => item.ExternalId == Id && item.Type == typeof(T).Name);
            if (logo == null) SponsorLogos.Add(new SponsorLogoResource() { Type = typeof(T).Name, ExternalId = Id, Texture = new SerializeTexture(texture) });
            else logo.Texture = new SerializeTexture(texture);
        }
	    /// <summary>
	    /// Rebuilt on every read, keeping only active contracts whose start-to-end range contains
	    /// Year.
	    /// </summary>
	    public List<DisplaySponsorContract> SponsorContracts { get { return App.memory.SponsorContracts.Where(item => item.Active && item.SponsorId == Id && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplaySponsorContract(item.Id)).ToList(); } }
        public IEnumerable<DisplaySponsorOffer> SponsorOffers { get { return App.memory.SponsorOffers.Where(item => item.Active && item.SponsorId == Id).Select(item => new DisplaySponsorOffer(item.Id)); } }
        /// <summary>
        /// Set before the constructor body runs, so an explicit year argument replaces it.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;

        private static Func<int, Sponsor> Get { get { return Cache.CacheFactory.Add("Sponsor", App.memory.Sponsors); } }
        private static List<SponsorLogoResource> SponsorLogos { get { return App.runtime.Resources.SponsorsLogos; } }

        public DisplaySponsor(int id, int? year = null)
        {
            Id = id;
            Obj = Get(id);
            if (year.HasValue) Year = year.Value;
        }
    }
}
