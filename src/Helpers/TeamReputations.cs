/*
 * A nested map from an int key to an int key to a string.
 */
using System.Collections.Generic;

namespace Helpers
{
    public class TeamReputations : Dictionary<int, Dictionary<int, string>>
    {
    }
}
