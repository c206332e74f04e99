/*
 * Stored sponsor placement record holding an id and a name.
 */
namespace Models.Sponsor
{
    public class SponsorPlace
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public SponsorPlace()
        {
        }
    }
}
