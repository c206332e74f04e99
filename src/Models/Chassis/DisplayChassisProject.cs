/*
 * Wraps a stored chassis project. Most properties pass straight through to the row, so writes
 * change it in place, and display values are derived on top. Parameters subtract any matching
 * problem from each base value, and the green-zone members separate the stored, improved and bonus
 * figures. UpgradeProject picks the team's last project for the same year. DisplayCar and
 * DisplayCarChassis reach this class through a car chassis row's ProjectId.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Models.Team;
using Models.Person.Staff;

namespace Models.Chassis
{
    public class DisplayChassisProject
    {
        public int Id { get; set; }
        public ChassisProject Obj { get; set; }
        public string Name
        {
            get
            {
                return Obj.Name;
            }
            set
            {
                Obj.Name = value;
            }
        }
        public DisplayTeam Team
        {
            get
            {
                return new DisplayTeam(Obj.TeamId);
            }
        }
        public int Year
        {
            get
            {
                return Obj.Year;
            }
        }
        public int Level
        {
            get
            {
                return Obj.Level;
            }
            set
            {
                Obj.Level = value;
            }
        }
        public double Complexity
        {
            get
            {
                return Obj.Complexity;
            }
        }
        public UnityEngine.Sprite Icon
        {
            get
            {
                // Loads the shared chassis icon from Resources on every read.
                return UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/Images/Icons/CarElements/iChassis");
            }
        }
        public Dictionary<string, DisplayChassisParameter> Parameters
        {
            get
            {
                // Keyed by parameter code, so duplicate codes throw. Each value is reduced by the
                // first problem with the same code: a base of 8.0 with a 1.5 problem shows 6.5,
                // and with no problem it stays 8.0.
                return Obj.Parameters.ToDictionary(item => item.LangCode, item => {
                    var problem = Problems.FirstOrDefault(it => it.LangCode == item.LangCode);
                    return new DisplayChassisParameter
                    {
                        LangCode = item.LangCode,
                        BaseValue = item.Value,
                        Value = item.Value - (problem?.Value ?? 0.0),
                        LastChange = item.LastChange,
                    };
                });
            }
        }
        public int GreenZone
        {
            get
            {
                // Returns the improved green zone, not the stored base value that BaseGreenZone
                // shows.
                return Obj.ImprovedGreenZone;
            }
        }
        public DisplayChassisParameter BaseGreenZone
        {
            get
            {
                // Both the base and the shown value are the stored value; problems are not applied
                // here.
                return new DisplayChassisParameter
                {
                    LangCode = Obj.GreenZone.LangCode,
                    BaseValue = Obj.GreenZone.Value,
                    Value = Obj.GreenZone.Value,
                    LastChange = Obj.GreenZone.LastChange,
                };
            }
        }
        public int BonusGreenZone
        {
            get
            {
                // Adds positive component knowledge to the first AeroEngineer's Level skill cast
                // to int. For example, knowledge 3 and skill 4 give 7, while knowledge of -2 adds
                // nothing and gives 4.
                var value = 0;

                if (ComponentsKnowledge > 0)
                {
                    value += ComponentsKnowledge;
                }

                // Only the first staff member with the AeroEngineer role counts; with none, only
                // the knowledge part is returned.
                var engineer = Team.StaffContracts.Select(item => item.Staff).FirstOrDefault(item => item.StaffRole.LangCode == "AeroEngineer");

                if (engineer == null) return value;
                // A missing Level skill leaves skill null, so nothing is added.
                engineer.StaffSkills.TryGetValue("Level", out var skill);
                var skillValue = skill?.Value;
                value += skillValue != null ? (int)skillValue : 0;
                return value;
            }
        }
        public List<ChassisTyreType> Types
        {
            get
            {
                return Obj.Types;
            }
            set
            {
                Obj.Types = value;
            }
        }
        public List<ChassisProblem> Problems
        {
            get
            {
                return Obj.Problems;
            }
        }
        public bool IsMaking
        {
            get
            {
                return Obj.IsMaking;
            }
            set
            {
                Obj.IsMaking = value;
            }
        }
        public List<ChassisNextLevel> NextLevels
        {
            get
            {
                return Obj.NextLevels;
            }
            set
            {
                Obj.NextLevels = value;
            }
        }
        public ChassisDevelopParameters ChassisDevelopParameters
        {
            get
            {
                return Obj.ChassisDevelopParameters;
            }
            set
            {
                Obj.ChassisDevelopParameters = value;
            }
        }
        public double? Angle
        {
            get
            {
                return Obj.Angle;
            }
            set
            {
                Obj.Angle = value;
            }
        }
        public double? Clearance
        {
            get
            {
                return Obj.Clearance;
            }
            set
            {
                Obj.Clearance = value;
            }
        }
        public double? Length
        {
            get
            {
                return Obj.Length;
            }
            set
            {
                Obj.Length = value;
            }
        }
        public ResearchType ResearchType
        {
            get
            {
                return Obj.ResearchType;
            }
            set
            {
                Obj.ResearchType = value;
            }
        }
        public int ComponentsKnowledge
        {
            get
            {
                return Obj.ComponentsKnowledge;
            }
            set
            {
                Obj.ComponentsKnowledge = value;
            }
        }
        public DisplayChassisProject UpgradeProject
        {
            get
            {
                // The last entry in the team's list with the same year, which may be this project
                // itself.
                return Team.ChassisProjects.LastOrDefault(item => item.Year == Year);
            }
        }
        /// <summary>
        /// True when another same-year project follows this one in the team's list.
        /// </summary>
        public bool CanBeUpgrade() => Id != UpgradeProject.Id;
        public DisplayChassisProject(int chassisProjectId)
        {
            Id = chassisProjectId;
            // Searches all chassis projects in turn; Obj is null if the id is not found, and the
            // pass-through properties then throw.
            Obj = App.memory.ChassisProjects.FirstOrDefault(x => x.Id == Id);
        }
    }
}
