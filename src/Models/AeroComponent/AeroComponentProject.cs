/*
 * Holds a team's research project for one aero component type at a level, with flags for active
 * research and whether it can be resumed.
 */
namespace Models.AeroComponent
{
    public class AeroComponentProject : Cache.ICache
    {
        public int Id { get; set; }

        public int ComponentTypeId { get; set; }
        
        public int Level { get; set; }

        public int TeamId { get; set; }
        
        public bool InResearch { get; set; }

        public bool CanBeResumed { get; set; }
    }
}
