/*
 * Stored sponsor record; implementing the cache interface lets DisplaySponsor resolve it by id.
 */
namespace Models.Sponsor
{
    public class Sponsor : Cache.ICache
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Finance { get; set; }
        public int Reputation { get; set; }
    }
}
