/*
 * Finds staffing conflicts in the loaded memory by expanding every staff contract into each year
 * it covers. One pass fills two indexes: playable team to role to year to staff ids, and staff to
 * year to team ids. A team role held by nobody or by several people in a year is reported, and the
 * current year is checked even when no contract covers it. A staff member contracted to two or
 * more teams in one year is also reported.
 */
using System.Linq;
using System.Collections.Generic;
using ExtUI;
using Models.Person.Staff;
using Models.Team;
using Helpers;

namespace MemoryValidations.MemoryValidators;

public class StaffContractsValidator : BaseValidator
{
    private static Memory Memory => App.memory;

    public override List<IBaseValidatorResult> Validate()
    {
        // Contracts are grouped by the contracted staff member's role id.
        var staffContracts =
            Memory.StaffContracts
                .Select(item => new DisplayStaffContract(item.Id))
                .GroupBy(item => item.Staff.StaffRole.Id)
                .ToDictionary(
                    item => item.Key,
                    item => item.ToList()
                );

        // Each playable team gets an empty year map for every role in Memory.StaffRoles; a
        // contract whose staff role id is not among them makes the indexer below throw
        // KeyNotFoundException.
        Dictionary<int, Dictionary<int, Dictionary<int, List<int>>>> teamYearStaffRole = Memory.AllTeams
            .Select(item => new DisplayTeam(item.Id))
            .Where(item => item.Championship?.Playable ?? false)
            .ToDictionary(item => item.Id,
                _ => Memory.StaffRoles.ToDictionary(it => it.Id,
                    _ => new Dictionary<int, List<int>>()));

        Dictionary<int, Dictionary<int, List<int>>> staffTeamYear = new();
        foreach (var (staffRoleId, roleContracts) in staffContracts)
        {
            foreach (var staffContract in roleContracts)
            {
                var teamId = staffContract.Team.Id;
                var staffId = staffContract.Staff.Id;

                staffTeamYear.TryAdd(staffId, new Dictionary<int, List<int>>());

                // Both ends are inclusive: a 2020 to 2022 contract adds the staff id under 2020,
                // 2021 and 2022.
                for (var year = staffContract.YearStart; year <= staffContract.YearEnd; year++)
                {
                    // Contracts with teams that are not playable still feed the per-staff index
                    // below.
                    if (teamYearStaffRole.ContainsKey(teamId))
                    {
                        teamYearStaffRole[teamId][staffRoleId]
                            .TryAdd(year, new List<int>());
                        teamYearStaffRole[teamId][staffRoleId][year].Add(staffId);
                    }
                    
                    staffTeamYear[staffId].TryAdd(year, new List<int>());
                    staffTeamYear[staffId][year].Add(teamId);
                }
            }
        }

        // A range of length one, so only the current in-game year is padded.
        var years = Enumerable.Range(Memory.Date.Year, 1).ToList();

        var validatorResults = new List<IBaseValidatorResult>();

        foreach (var (teamId, yearStaffRoles) in teamYearStaffRole)
        {
            foreach (var (staffRoleId, checkedYears) in yearStaffRoles)
            {
                // The empty list added for the current year is what lets a vacant role surface as
                // NoContracts.
                foreach (int year in years.Where(checkedYear => !checkedYears.ContainsKey(checkedYear)))
                {
                    checkedYears.Add(year, new List<int>());
                }

                foreach (var entry in checkedYears)
                {
                    var year = entry.Key;
                    var staffsIds = entry.Value;

                    // Continues only when exactly one person holds the role; a count of 0 gives
                    // NoContracts and 3 gives MultipleContracts.
                    if (staffsIds.Count is <= 1 and not 0) continue;
                    
                    validatorResults.Add(new TeamStaffValidatorResult
                    {
                        TeamId = teamId,
                        Year = year,
                        StaffsIds = staffsIds,
                        StaffRole = staffRoleId,
                        NoContracts = staffsIds.Count == 0,
                        MultipleContracts = staffsIds.Count > 1
                    });
                }
            }
        }

        foreach (var (staffId, yearTeamPairs) in staffTeamYear)
        {
            foreach (var (year, teamsIds) in yearTeamPairs)
            {
                // Fewer than two teams is normal, so MultipleContracts is always true in results
                // built here.
                if (teamsIds.Count < 2)
                    continue;
                
                validatorResults.Add(new StaffContractValidatorResult
                {
                    StaffId = staffId,
                    Year = year,
                    TeamsIds = teamsIds,
                    MultipleContracts = teamsIds.Count > 1
                });
            }
        }

        return validatorResults;
    }
}
