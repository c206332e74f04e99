/*
 * Result types for staff contract checks, each able to render itself as a localized message.
 * StaffContractValidatorResult describes one staff member tied to several teams in a year.
 * TeamStaffValidatorResult describes a team with either no staff for a role or several staff in a
 * year.
 */
using System.Linq;
using System.Collections.Generic;
using ExtUI;
using Models.Person.Staff;
using Models.Team;
using Helpers;

namespace MemoryValidations.MemoryValidators
{
    public class StaffContractValidatorResult : IBaseValidatorResult
    {
        public int StaffId { get; set; }
        public List<int> TeamsIds { get; set; }
        public int Year { get; set; }
        public bool MultipleContracts { get; set; }
        /// <summary>
        /// MultipleContracts is not consulted here: the phrase listing all teams from TeamsIds is
        /// returned whatever the flag holds.
        /// </summary>
        public string Message()
        {
            DisplayStaff staff = new DisplayStaff(StaffId);
            string teamsList = string.Join(", ", TeamsIds.Select(item => new DisplayTeam(item).Name));
            return LangHelper.GetPhrase("StaffContractValidator", "StaffContractsValidatorResult")
                .Format(new() { { "StaffName", staff.Name }, { "Year", Year }, { "TeamList", teamsList } });
        }
    }

    public class TeamStaffValidatorResult : IBaseValidatorResult
    {
        public int TeamId { get; set; }
        public List<int> StaffsIds { get; set; }
        public int Year { get; set; }
        public int StaffRole { get; set; }
        public bool NoContracts { get; set; }
        public bool MultipleContracts { get; set; }
        /// <summary>
        /// Follows the same order as the supplier results: multiple staff first, then missing
        /// staff, and otherwise an ArgumentException.
        /// </summary>
        public string Message()
        {
            if (MultipleContracts)
            {
                DisplayTeam team = new DisplayTeam(TeamId);
                var staffList = string.Join(", ", StaffsIds.Select(item => new DisplayStaff(item).Name));
                return LangHelper.GetPhrase("StaffContractValidator", "TeamStaffContractsValidatorMultipleContractsResult")
                    .Format(new() { { "TeamName", team.Name }, { "Year", Year }, { "StaffList", staffList } });
            }
            else if (NoContracts)
            {
                DisplayTeam team = new DisplayTeam(TeamId);
                // StaffRole is used only in this branch, to name the role the team lacks. The
                // multiple-contracts phrase leaves it out.
                string roleName = new DisplayStaffRole(StaffRole).Name;
                return LangHelper.GetPhrase("StaffContractValidator", "TeamStaffContractsValidatorNoContractsResult")
                    .Format(new() { { "TeamName", team.Name }, { "StaffRole", roleName }, { "Year", Year } });
            }

            throw new System.ArgumentException();
        }
    }
}
