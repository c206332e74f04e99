/*
 * Stores one order for a car's aero component: the team, the car component, the target project,
 * the order kind, its cost and whether it is done.
 */
using Models.Suppliers.Brakes;

namespace Models.AeroComponent
{
    public class AeroComponentOrder : Cache.ICache
    {
        public int Id { get; set; }
        
        public int TeamId { get; set; }
        
        /// <summary>
        /// DisplayAeroComponentOrder passes this to the DisplayCarAeroComponent constructor.
        /// </summary>
        public int CarProjectId { get; set; }
        
        public int UpgradeId { get; set; }
        
        public OrderTypes Type { get; set; }
        
        public int Cost { get; set; }
        
        public bool IsCompleted { get; set; }
    }
}
