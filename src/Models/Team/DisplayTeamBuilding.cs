/*
 * Wraps one stored TeamBuilding, found by id, and resolves its building type, owning team, main
 * staff member and staff salary. Level, IsClose, Staffs and ConstructionStatus read and write the
 * stored record, while the other members compute their values again on each read.
 */
using System;
using System.Linq;
using Models.Building;
using Models.Person.Staff;

namespace Models.Team
{
    
    public class DisplayTeamBuilding
    {
        public int Id { get; set; }

        public TeamBuilding Obj { get; }

        public string Name => Type.Name;

        /// <summary>
        /// Builds a DisplayBuildingType for every building type before picking the match, and First
        /// throws when none matches BuildingTypeId.
        /// </summary>
        public DisplayBuildingType Type => App.memory.BuildingTypes.Select(item => new DisplayBuildingType(item.Id)).First(x => x.Id == Obj.BuildingTypeId);
        
        public DisplayTeam Team => new (Obj.TeamId, null);

        public int Level
        {
            get => Obj.Level;
            set => Obj.Level = value;
        }

        /// <summary>
        /// Takes the first staff member under contract with the team whose role LangCode equals the
        /// type's MainStaffRole, or null when there is none.
        /// </summary>
        public DisplayStaff MainStaff => Team.StaffContracts.Select(item => item.Staff).FirstOrDefault(item => item.StaffRole.LangCode == Type.MainStaffRole);
        
        public bool IsClose
        {
            get => Obj.IsClose;
            set => Obj.IsClose = value;
        }

        public BuildingStaffs Staffs
        {
            get => Obj.Staffs;
            set => Obj.Staffs = value;
        }

        /// <summary>
        /// Adds up each staff group's count times its salary coefficient and rounds the total. For
        /// example, 2 Expert at 100 plus 3 Ordinary at 50 gives 350.
        /// </summary>
        public int StaffSalary => Convert.ToInt32(Staffs.Expert.Count * (double)App.memory.Conditions["Building"]["StaffsSalary"].Coefficients["Expert"] + Staffs.Top.Count * (double)App.memory.Conditions["Building"]["StaffsSalary"].Coefficients["Top"] + Staffs.Ordinary.Count * (double)App.memory.Conditions["Building"]["StaffsSalary"].Coefficients["Ordinary"] + Staffs.Trainer.Count * (double)App.memory.Conditions["Building"]["StaffsSalary"].Coefficients["Trainer"]);
        
        public ConstructionStatus ConstructionStatus
        {
            get => Obj.ConstructionStatus;
            set => Obj.ConstructionStatus = value;
        }

        public DisplayTeamBuilding(int teamBuildingId)
        {
            Id = teamBuildingId;
            // First throws InvalidOperationException when no building has this id.
            Obj = App.memory.TeamBuildings.First(x => x.Id == teamBuildingId);
        }
    }
}
