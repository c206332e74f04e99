using System.Collections.Generic;

namespace Helpers
{
    /// <summary>Reputation rank of each team by championship: [championship id][team id] => rank name.</summary>
    public class TeamReputations : Dictionary<int, Dictionary<int, string>>
    {
    }
}
