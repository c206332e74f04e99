/*
 * Points tables keyed by string, one for finishing positions and one for best lap, each starting
 * empty.
 */
using System.Collections.Generic;

namespace Helpers
{
    public class PointsSystemHelper
    {
        public class PointsHelper
        {
            public Dictionary<string, int> Positions { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, int> Bestlap { get; set; } = new Dictionary<string, int>();
        }
    }
}
