/*
 * Counts staff of one grade in a building, together with the numbers promoted, hired and
 * dismissed.
 */
using Helpers;

namespace Models.Building
{
    public class BuildingStaff
    {
        public int Count { get; set; }
        
        public int Promote { get; set; }
        
        public int Hired { get; set; }
        
        public int Dismissed { get; set; }
    }
}
