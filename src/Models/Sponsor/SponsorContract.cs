/*
 * Stored contract that links a sponsor to a team and a place by id, with a sponsorship amount, a
 * year range and an active flag.
 */
namespace Models.Sponsor
{
    public class SponsorContract : Cache.ICache
    {
        public int Id { get; set; }
        public int SponsorId { get; set; }
        public int TeamId { get; set; }
        public int PlaceId { get; set; }
        public SponsorColorType ColorType { get; set; }
        public int Sponsorship { get; set; }
        public int YearEnd { get; set; }
        public int YearStart { get; set; }
        public bool Active { get; set; }
    }
}
