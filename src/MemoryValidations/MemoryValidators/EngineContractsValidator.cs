/*
 * Checks how many engine suppliers each team in a playable championship has in each year. Engine
 * contracts are spread into a team, year and company-id map, with each contract's span capped by
 * the contract duration condition. The current year is then added to every team, so a team with no
 * contract still gets an entry. Each year holding zero companies, or more than one, becomes an
 * EngineValidatorResult.
 */
using System.Linq;
using System.Collections.Generic;
using ExtUI;
using Models.Team;
using Models.Suppliers.Engine;
using Helpers;
using Models;

namespace MemoryValidations.MemoryValidators
{
    public class EngineContractsValidator : BaseValidator
    {
        private static Memory Memory => App.memory;
        private static Models.ConditionGroup ContractCondition => Memory.Conditions["Contract"];

        public override List<IBaseValidatorResult> Validate()
        {
            List<DisplayEngineContract> displayedContracts = Memory.EngineContracts.Select(item => new DisplayEngineContract(item.Id)).ToList();
            // Only teams in a playable championship get a key, so the ContainsKey check below
            // drops contracts for any other team.
            Dictionary<int, Dictionary<int, List<int>>> teamYearCompanyIds = Memory.AllTeams.Select(item => new DisplayTeam(item.Id)).Where(item => item.Championship?.Playable == true).ToDictionary(item => item.Id, _ => new Dictionary<int, List<int>>());
            // The duration is read as a double, and Convert.ToInt32 rounds it to the nearest
            // integer, with halves going to even (2.5 becomes 2).
            int maxContractDuration = System.Convert.ToInt32((double)ContractCondition["Component"][ConditionType.Terms]["Duration"]);

            foreach (DisplayEngineContract contract in displayedContracts)
            {
                int teamId = contract.Team.Id;
                int companyId = contract.Company.Id;

                // Both ends are inclusive, so a capped span covers duration + 1 years. Start 10,
                // end 20 and duration 3 give iMax 13 and years 10 to 13.
                for (int i = contract.YearStart, iMax = System.Math.Min(contract.YearEnd, contract.YearStart + maxContractDuration); i <= iMax; i++)
                {
                    if (teamYearCompanyIds.ContainsKey(teamId))
                    {
                        teamYearCompanyIds[teamId].TryAdd(i, new List<int>());
                        // A company id is appended once per contract, so two overlapping contracts
                        // with the same supplier in one year count as 2 and are reported as
                        // multiple.
                        teamYearCompanyIds[teamId][i].Add(companyId);
                    }
                }
            }

            var checkYears = Enumerable.Range(Memory.Date.Year, 1).ToList();
            List<IBaseValidatorResult> errorResults = new List<IBaseValidatorResult>();
            foreach (var (teamId, yearCompanyIds) in teamYearCompanyIds)
            {
                var checkedYears = yearCompanyIds.Count > 0 ? yearCompanyIds : new Dictionary<int, List<int>>();

                foreach (int checkedYear in checkYears.Where(checkedYear => !checkedYears.ContainsKey(checkedYear)))
                {
                    checkedYears.Add(checkedYear, new List<int>());
                }

                // Every year in the map is checked, past and future contract years included, not
                // only the current year.
                foreach (var (year, companyIds) in checkedYears)
                {
                    int count = companyIds.Count;

                    if (count > 1 || count == 0)
                    {
                        errorResults.Add(new EngineValidatorResult()
                        {
                            TeamId = teamId,
                            EnginesIds = companyIds,
                            Year = year,
                            NoContracts = companyIds.Count == 0,
                            MultipleContracts = companyIds.Count > 1,
                        });
                    }
                }
            }

            return errorResults;
        }
    }
}
