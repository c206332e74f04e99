/*
 * Stored offer from a sponsor to a team; DisplaySponsor lists every entry whose Active flag is
 * set, whether or not it is signed.
 */
namespace Models.Sponsor
{
    public class SponsorOffer
    {
        public int Id { get; set; }
        public int SponsorId { get; set; }
        public int TeamId { get; set; }
        public int Sponsorship { get; set; }
        public int YearStart { get; set; }
        public int YearEnd { get; set; }
        public int OfferDays { get; set; }
        public bool Active { get; set; }
        public bool IsSigned { get; set; }
    }
}
