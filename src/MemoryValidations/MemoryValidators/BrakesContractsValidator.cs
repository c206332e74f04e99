/*
 * Checks brake supply contracts against playable teams and builds localized messages for the
 * problems found. Validate expands each contract over its years and collects company ids per team
 * and year. It then reports each year where a playable team has more than one company or none. The
 * current game year is checked for every playable team, even one with no contract at all. Each
 * problem becomes a BrakesValidatorResult, whose Message picks a phrase by its flags.
 */
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Brakes;
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations.MemoryValidators
{
    public class BrakesValidatorResult : IBaseValidatorResult
    {
        public int TeamId { get; set; }
        public List<int> BrakesIds { get; set; }
        public int Year { get; set; }
        public bool NoContracts { get; set; }
        public bool MultipleContracts { get; set; }

        /// <summary>
        /// MultipleContracts wins if both flags are set. A result with neither flag throws, which
        /// Validate never produces because it adds results only for counts of zero or above one.
        /// </summary>
        public string Message()
        {
            return MultipleContracts
                ? LangHelper.GetPhrase("BrakesContractValidator", "BrakesContractsValidatorMultipleContractsResult").Format(new Dictionary<string, object>()
                {
                    {
                        "TeamName",
                        new DisplayTeam(TeamId).Name
                    },
                    {
                        "CompanyList",
                        string.Join(", ", BrakesIds.Select(item => new DisplayBrakesCompany(item).Name))
                    },
                    {
                        "Year",
                        Year
                    }
                })
                : NoContracts
                ? LangHelper.GetPhrase("BrakesContractValidator", "BrakesContractsValidatorNoContractsResult").Format(new Dictionary<string, object>()
                {
                    {
                        "TeamName",
                        new DisplayTeam(TeamId).Name
                    },
                    {
                        "Year",
                        Year
                    }
                })
                : throw new ArgumentException();
        }
    }

    public class BrakesContractsValidator : BaseValidator
    {
        static Memory Memory => App.memory;
        public override List<IBaseValidatorResult> Validate()
        {
            var contracts = Memory.BrakesContracts.Select(item => new DisplayBrakesContract(item.Id)).ToList();

            // Only teams in a playable championship get an entry, so contracts of other teams are
            // dropped below and those teams are never reported.
            var teamDictionary = Memory.AllTeams
                .Select(item => new DisplayTeam(item.Id))
                .Where(item => item.Championship?.Playable == true).ToDictionary(item => item.Id, _ => new Dictionary<int, List<int>>());

            foreach (var contract in contracts)
            {
                var teamId = contract.Team.Id;
                var companyId = contract.Company.Id;

                // The range is inclusive, so a contract spanning three years adds its company to
                // three year lists.
                for (var year = contract.YearStart; year <= contract.YearEnd; year++)
                {
                    if (teamDictionary.ContainsKey(teamId))
                    {
                        teamDictionary[teamId].TryAdd(year, new List<int>());
                        teamDictionary[teamId][year].Add(companyId);
                    }
                }
            }

            // This holds just the current year from Memory.Date; the count argument of Range sets
            // how many years are checked.
            var checkedYears = Enumerable.Range(Memory.Date.Year, 1).ToList();

            var result = new List<IBaseValidatorResult>();

            foreach (var (teamId, years) in teamDictionary)
            {
                var checkedTeamYears = years.Count > 0 ? years : new Dictionary<int, List<int>>();

                // This adds an empty list for a missing current year, so a team without a contract
                // for it is reported as NoContracts.
                foreach (var checkedYear in checkedYears.Where(checkedYear => checkedTeamYears.ContainsKey(checkedYear) == false))
                {
                    checkedTeamYears.Add(checkedYear, new List<int>());
                }

                foreach (var (year, list) in checkedTeamYears)
                {
                    var count = list.Count;

                    // Years other than the current one exist only through contracts, so they are
                    // reported only when they hold two or more companies.
                    if (count > 1 || count == 0)
                    {
                        result.Add(new BrakesValidatorResult()
                        {
                            TeamId = teamId,
                            BrakesIds = list,
                            Year = year,
                            NoContracts = list.Count == 0,
                            MultipleContracts = list.Count > 1
                        });
                    }
                }
            }

            return result;
        }
    }
}
