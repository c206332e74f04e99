/*
 * Record of a share holding in a team: an Id, an optional ManagerId and a share count.
 */
using Newtonsoft.Json;

namespace Models.Team
{
    public class Shareholder
    {
        public int? ManagerId { get; set; }

        public int Id { get; set; }

        public int NumberShares { get; set; }
    }
}
