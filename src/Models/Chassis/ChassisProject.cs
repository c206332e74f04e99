/*
 * Holds the saved state of one team's chassis design for a year. ChassisProject carries its
 * parameters, green zone, tyre types, problems, next levels and optional geometry.
 * ChassisDevelopParameters tracks development as starting values next to current values, and each
 * current value is paired with a flag. Every collection and nested object starts non-null, so new
 * projects can be filled in without null checks.
 */
using System.Collections.Generic;
using Helpers;
using Models.Car;
using Models.Team;
using UIScripts.Screens.V2.Car.Efficiency;

namespace Models.Chassis
{
    public class ChassisDevelopParameters
    {
        /// <summary>
        /// Each Pair couples a level or parameter value with a bool flag.
        /// </summary>
        public Pair<int, bool> CurrentLevel { get; set; }
        /// <summary>
        /// Starting values are held without flags, while CurrentParameters keeps a flag for each
        /// EfficiencyItemType key.
        /// </summary>
        public Dictionary<EfficiencyItemType, int> StartingParameters { get; set; }
        public Dictionary<EfficiencyItemType, Pair<int, bool>> CurrentParameters { get; set; }
        public int StartingGreenZone { get; set; }
        public Pair<int, bool> CurrentGreenZone { get; set; }
    }

    public class ChassisProject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int TeamId { get; set; }
        public int Year { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// These initializers mean a newly constructed or deserialized project without these fields
        /// still has empty, usable containers.
        /// </summary>
        public ChassisDevelopParameters ChassisDevelopParameters { get; set; } = new ChassisDevelopParameters();
        public List<ChassisParameter> Parameters { get; set; } = new List<ChassisParameter>();
        public ChassisParameter GreenZone { get; set; } = new ChassisParameter();
        public double Complexity { get; set; }
        public int ImprovedGreenZone { get; set; }
        public List<ChassisTyreType> Types { get; set; } = new List<ChassisTyreType>();
        public List<ChassisProblem> Problems { get; set; } = new List<ChassisProblem>();
        public List<ChassisNextLevel> NextLevels { get; set; } = new List<ChassisNextLevel>();
        /// <summary>
        /// Angle, Clearance and Length are nullable, so null means no value has been set.
        /// </summary>
        public double? Angle { get; set; }
        public double? Clearance { get; set; }
        public double? Length { get; set; }
        public bool IsMaking { get; set; }
        public ResearchType ResearchType { get; set; }
        public int ComponentsKnowledge { get; set; }
    }
}
