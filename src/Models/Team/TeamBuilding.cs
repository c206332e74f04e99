/*
 * Stored building of a given type (BuildingTypeId) owned by a team (TeamId), with its level,
 * closed flag, staff and construction state; DisplayTeamBuilding wraps it.
 */
using Models.Building;

namespace Models.Team
{
    public class TeamBuilding
    {
        public int Id { get; set; }

        public int TeamId { get; set; }

        public int BuildingTypeId { get; set; }

        public int Level { get; set; }

        public bool IsClose { get; set; }

        /// <summary>
        /// Starts as a new BuildingStaffs rather than null on a fresh record.
        /// </summary>
        public BuildingStaffs Staffs { get; set; } = new BuildingStaffs();

        public ConstructionStatus ConstructionStatus { get; set; }
    }
}
