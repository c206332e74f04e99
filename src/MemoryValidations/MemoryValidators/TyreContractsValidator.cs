/*
 * Checks that each team in a playable championship has exactly one tyre supplier per year. It
 * expands every contract into the years it covers and gathers company ids per team and year. It
 * then reports each year with none or with more than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Suppliers.Tyre;
using Models.Team;

namespace MemoryValidations.MemoryValidators
{
    public class TyreContractsValidator:BaseValidator
    {
        private static Memory Memory => App.memory;
        public override List<IBaseValidatorResult> Validate()
        {
            var tyreContracts = Memory.TyreContracts.Select(item => new DisplayTyreContract(item.Id)).ToList();
            // Only teams whose championship is playable get a bucket; contracts for any other team
            // are skipped below.
            var teamYearCompanyIds = Memory.AllTeams.Select(item => new DisplayTeam(item.Id)).Where(item => item.Championship?.Playable == true)
                .ToDictionary(item => item.Id, _ => new Dictionary<int, List<int>>());
            foreach (var tyreContract in tyreContracts)
            {
                var teamId = tyreContract.Team.Id;
                var companyId = tyreContract.Company.Id;
                // Both ends are inclusive, so a 2020 to 2022 contract adds the company to 2020,
                // 2021 and 2022.
                for (var year = tyreContract.YearStart; year <= tyreContract.YearEnd; year++)
                {
                    if(!teamYearCompanyIds.ContainsKey(teamId)) continue;
                    teamYearCompanyIds[teamId].TryAdd(year, new List<int>());
                    // Ids are not deduplicated, so two contracts with the same company in one year
                    // count as multiple.
                    teamYearCompanyIds[teamId][year].Add(companyId);
                }
            }
            var validatorResults = new List<IBaseValidatorResult>();
            foreach (var (teamId, companyIdsByYear) in teamYearCompanyIds)
            {
                // Ensures the current year is checked even when no contract covers it, so it gets
                // reported as having no contract.
                companyIdsByYear.TryAdd(Memory.Date.Year, new List<int>());
                foreach (var (year, ids) in companyIdsByYear)
                {
                    switch (ids.Count)
                    {
                        // Exactly one company per year is the only count that produces no result.
                        case > 1:
                        case 0:
                            validatorResults.Add(new TyreValidatorResult
                            {
                                TeamId = teamId,
                                TyresIds = ids,
                                Year = year,
                                NoContracts = ids.Count == 0,
                                MultipleContracts = ids.Count > 1
                            });
                            break;
                    }
                }
            }

            return validatorResults;
        }
    }
}
