/*
 * Checks driver contracts for clashes and the driver pool for size, with one result class per kind
 * of problem, each turning itself into a localized message. Validate groups contracts by role,
 * then expands every contract over its inclusive year span into two indexes: team to role to year
 * to driver ids, and driver to year to team ids. It then reports crowded roles in playable teams,
 * drivers with two or more contracts in one year, and a shortage of drivers for the playable
 * championships.
 */
using ExtUI;
using Helpers;
using Models;
using Models.Person.Driver;
using Models.Team;
using Models.Weekend;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations.MemoryValidators
{
    public class DriverContractsValidatorResult : IBaseValidatorResult
    {
        public int DriverId { get; set; }
        public List<int> TeamsIds { get; set; }
        public int Year { get; set; }
        public bool MultipleContracts { get; set; }

        /// <summary>
        /// MultipleContracts is not read here; the message always uses the same phrase with name,
        /// year and team list.
        /// </summary>
        public string Message()
        {
            return LangHelper.GetPhrase("DriversContractValidator", "DriverContractsValidatorResult").Format(new Dictionary<string, object>()
            {
                {
                    "DriverName",
                    new DisplayDriver(DriverId).Name
                },
                {
                    "Year",
                    Year
                },
                {
                    "TeamList",
                    string.Join(", ", TeamsIds.Select(item => new DisplayTeam(item).Name))
                },
            });
        }
    }

    /// <summary>
    /// Reported per team, role and year; Message uses only team, year and driver list, not the
    /// role.
    /// </summary>
    public class TeamDriverContractsValidatorResult : IBaseValidatorResult
    {
        public int TeamId { get; set; }
        public List<int> DriversIds { get; set; }
        public int Year { get; set; }
        public DriverRole DriverRole { get; set; }
        public bool MultipleContracts { get; set; }

        public string Message()
        {
            return LangHelper.GetPhrase("DriversContractValidator", "TeamDriverContractsValidatorResult").Format(new Dictionary<string, object>()
            {
                {
                    "TeamName",
                    new DisplayTeam(TeamId).Name
                },
                {
                    "Year",
                    Year
                },
                {
                    "DriverList",
                    string.Join(", ", DriversIds.Select(item => new DisplayDriver(item).Name))
                },
            });
        }
    }

    public class DriverCountValidatorResult : IBaseValidatorResult
    {
        public int Count { get; set; }

        public string Message()
        {
            return LangHelper.GetPhrase("DriversContractValidator", "DriverCountValidatorResult").Format(new Dictionary<string, object>()
            {
                {
                    "Count",
                    Count
                }
            });
        }
    }

    public class DriverContractsValidator : BaseValidator
    {
        static Memory Memory => App.memory;
        public override List<IBaseValidatorResult> Validate()
        {
            // Grouping by role first files every contract under its own role in the team index,
            // while the driver index below mixes all roles.
            var contracts = Memory.DriverContracts
                .Select(item => new DisplayDriverContract(item.Id))
                .GroupBy(item => item.DriverRole)
                .ToDictionary(item => item.Key, item => item.ToList());

            var teamDictionary = new Dictionary<int, Dictionary<DriverRole, Dictionary<int, List<int>>>>();
            var driverDictionary = new Dictionary<int, Dictionary<int, List<int>>>();
            foreach (var (role, contractList) in contracts)
            {
                foreach (var contract in contractList)
                {
                    var teamId = contract.Team.Id;
                    var driverId = contract.Driver.Id;

                    teamDictionary.TryAdd(teamId, new Dictionary<DriverRole, Dictionary<int, List<int>>>());
                    teamDictionary[teamId].TryAdd(role, new Dictionary<int, List<int>>());

                    driverDictionary.TryAdd(driverId, new Dictionary<int, List<int>>());

                    // Both indexes get an entry per year from YearStart to YearEnd inclusive, so a
                    // team id repeats in a driver's list when two contracts with the same team
                    // overlap.
                    for (var year = contract.YearStart; year <= contract.YearEnd; year++)
                    {
                        teamDictionary[teamId][role].TryAdd(year, new List<int>());
                        teamDictionary[teamId][role][year].Add(driverId);

                        driverDictionary[driverId].TryAdd(year, new List<int>());
                        driverDictionary[driverId][year].Add(teamId);
                    }
                }
            }

            var result = new List<IBaseValidatorResult>();

            foreach (var (teamId, roleDictionary) in teamDictionary)
            {
                // Non-playable teams are still indexed, but every one of their years is skipped.
                var playable = new DisplayTeam(teamId).Championship?.Playable == true;

                foreach (var (driverRole, yearDictionary) in roleDictionary)
                {
                    foreach (var (year, driversIds) in yearDictionary)
                    {
                        if (!playable || driversIds.Count < 2)
                        {
                            continue;
                        }

                        // EqualDriver tolerates two drivers in the same year, and any other role
                        // is flagged at two. For example, three EqualDriver contracts for one year
                        // are flagged, but two are not.
                        if (driverRole != DriverRole.EqualDriver || driversIds.Count >= 3)
                        {
                            result.Add(new TeamDriverContractsValidatorResult()
                            {
                                TeamId = teamId,
                                Year = year,
                                DriversIds = driversIds,
                                DriverRole = driverRole,
                                MultipleContracts = driversIds.Count > 1
                            });
                        }
                    }
                }
            }

            foreach (var (driverId, yearDictionary) in driverDictionary)
            {
                foreach (var (year, teamsIds) in yearDictionary)
                {
                    // This check is not filtered by playability: any driver with two or more
                    // contracts covering one year is reported, listing each team id.
                    if (teamsIds.Count < 2)
                    {
                        continue;
                    }

                    result.Add(new DriverContractsValidatorResult()
                    {
                        DriverId = driverId,
                        Year = year,
                        TeamsIds = teamsIds,
                        MultipleContracts = teamsIds.Count > 1
                    });
                }
            }

            // Seats needed are DriversOnTrackPerTeam times team count, summed over playable
            // championships. For example, 2 per team across 10 teams needs 20 seats, flagged when
            // fewer than 20 drivers exist.
            var driversOnTrack = Memory.Championships
                .Where(item => item.Playable)
                .Select(item => new DisplayChampionship(item.Id))
                .Sum(item => item.DriversOnTrackPerTeam * item.ChampionshipTeams.Count);

            if (driversOnTrack > Memory.Drivers.Count)
            {
                result.Add(new DriverCountValidatorResult()
                {
                    Count = driversOnTrack
                });
            }

            return result;
        }
    }
}
