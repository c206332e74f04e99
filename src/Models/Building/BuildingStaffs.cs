/*
 * Groups one building's staff counts by grade, and each of the four grades starts as an empty
 * BuildingStaff rather than null.
 */
namespace Models.Building
{
    public class BuildingStaffs
    {
        public BuildingStaff Top { get; set; } = new BuildingStaff();
        
        public BuildingStaff Expert { get; set; } = new BuildingStaff();
        
        public BuildingStaff Ordinary { get; set; } = new BuildingStaff();
        
        public BuildingStaff Trainer { get; set; } = new BuildingStaff();
    }
}
