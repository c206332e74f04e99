/*
 * Wraps a SponsorOffer found by id in App.memory.SponsorOffers and classifies its season span
 * against the current game year. A missing id leaves Obj null, and every member reading Obj then
 * throws NullReferenceException.
 */
using System.Linq;
using Models.Team;
using Generators.Queue.Actions;

namespace Models.Sponsor
{
    public class DisplaySponsorOffer
    {
        public int Id { get; set; }

        public SponsorOffer Obj { get; set; }
        public DisplaySponsor Sponsor => new DisplaySponsor(Obj.SponsorId);
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public int Sponsorship => Obj.Sponsorship;
        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;

        public int OfferDays => Obj.OfferDays;
        public bool Active
        {
            set => Obj.Active = value;
            get => Obj.Active;
        }

        public bool IsSigned
        {
            set => Obj.IsSigned = value;
            get => Obj.IsSigned;
        }

        /// <summary>
        /// With game year Y, a start of Y+1 gives NextSeason. A start of Y with end Y+1 gives
        /// TwoSeason. Anything else, including earlier starts or a longer span, gives
        /// CurrentSeason. The order matters: NextSeason is checked first.
        /// </summary>
        public SponsorSearchType SearchType
        {
            get
            {
                var currDate = App.memory.Date;
                if (YearStart == currDate.Year + 1)
                    return SponsorSearchType.NextSeason;
                if (YearStart == currDate.Year && YearEnd == currDate.Year + 1)
                    return SponsorSearchType.TwoSeason;
                return SponsorSearchType.CurrentSeason;
            }
        }

        public DisplaySponsorOffer(int id)
        {
            Id = id;
            Obj = App.memory.SponsorOffers.FirstOrDefault(item => item.Id == id);
        }
    }
}
