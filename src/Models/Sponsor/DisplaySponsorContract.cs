/*
 * Wraps a stored sponsor contract, either found by id through a cache lookup or passed in
 * directly, and forwards its fields. The sponsor, team and place properties build fresh wrappers
 * from the stored ids on every access.
 */
using System;
using Helpers.Save;
using Models.Team;

namespace Models.Sponsor
{
    public class DisplaySponsorContract
    {
        public int Id { get; set; }
        public SponsorContract Obj { get; set; }
        
        /// <summary>
        /// The sponsor wrapper gets no year, so its own contract list uses the current game year.
        /// </summary>
        public DisplaySponsor Sponsor { get { return new DisplaySponsor(Obj.SponsorId); } }
        public DisplayTeam Team { get { return new DisplayTeam(Obj.TeamId); } }
        public DisplaySponsorPlace Place { get { return new DisplaySponsorPlace(Obj.PlaceId); } }
        public SponsorColorType ColorType { get { return Obj.ColorType; } set { Obj.ColorType = value; } }
        public int Sponsorship { get { return Obj.Sponsorship; } }
        public int YearStart { get { return Obj.YearStart; } }
        public int YearEnd { get { return Obj.YearEnd; } }
        public bool Active { get { return Obj.Active; } set { Obj.Active = value; } }

        private static Func<int, SponsorContract> Get { get { return Cache.CacheFactory.Add("SponsorContract", App.memory.SponsorContracts); } }

        public DisplaySponsorContract(int id)
        {
            Id = id;
            Obj = Get(id);
        }

        /// <summary>
        /// Used when the record is already at hand, so no lookup is needed.
        /// </summary>
        public DisplaySponsorContract(SponsorContract obj)
        {
            Id = obj.Id;
            Obj = obj;
        }
    }
}
