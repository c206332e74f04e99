/*
 * Static description of a building kind: language key, closability, display position, affected
 * ids, lists of costs, staff caps and terms, a minimum level and an optional bonus condition.
 */
using System.Collections.Generic;

namespace Models.Building
{
    public class BuildingType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool CanBeClosed { get; set; }

        public int Position { get; set; }
        
        public List<int> Affects { get; set; } = new List<int>();

        /// <summary>
        /// Unlike Affects, this list and the two below stay null unless they are assigned.
        /// </summary>
        public List<double> Cost { get; set; }
        
        public List<int> MaxStaffCount { get; set; }
        
        public List<int> Terms { get; set; }
        
        public int MinLevel { get; set; }

        public ConditionType? BonusType { get; set; }
    }
}
