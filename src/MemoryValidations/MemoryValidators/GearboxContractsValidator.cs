/*
 * Reports gearbox supply problems for teams in playable championships. GearboxContractsValidator
 * spreads each contract over a team, year and supplier-id map, adds the current year to every
 * team, and emits a GearboxValidatorResult for each year whose supplier count is zero or above
 * one. The result's Message later turns those ids into a localized sentence, looking up team and
 * company names through display wrappers.
 */
using System.Linq;
using System.Collections.Generic;
using ExtUI;
using Models.Team;
using Models.Suppliers.Gearbox;
using Helpers;

namespace MemoryValidations.MemoryValidators
{
    /// <summary>
    /// Describes one flagged team-year. The validator sets exactly one of the two flags, and
    /// GearboxIds holds the supplier ids found, repeated when one supplier has overlapping
    /// contracts.
    /// </summary>
    public class GearboxValidatorResult : IBaseValidatorResult
    {
        public int TeamId { get; set; }
        public List<int> GearboxIds { get; set; }
        public int Year { get; set; }
        public bool NoContracts { get; set; }
        public bool MultipleContracts { get; set; }
        /// <summary>
        /// MultipleContracts is tested first, so the supplier-list phrase wins if both flags are
        /// set. With neither flag set there is no phrase to choose, and an ArgumentException is
        /// thrown.
        /// </summary>
        public string Message()
        {
            if (MultipleContracts)
            {
                DisplayTeam team = new DisplayTeam(TeamId);
                // Each id is resolved to its company name, and the names are joined with ", " in
                // list order.
                string gearboxSupplierList = string.Join(", ", GearboxIds.Select(item => new DisplayGearboxCompany(item).Name));
                return LangHelper.GetPhrase("GearboxContractValidator", "GearboxContractsValidatorMultipleContractsResult")
                    .Format(new() { { "TeamName", team.Name }, { "CompanyList", gearboxSupplierList }, { "Year", Year } });
            }
            else if (NoContracts)
            {
                DisplayTeam team = new DisplayTeam(TeamId);
                return LangHelper.GetPhrase("GearboxContractValidator", "GearboxContractsValidatorNoContractsResult")
                    .Format(new() { { "TeamName", team.Name }, { "Year", Year } });
            }

            throw new System.ArgumentException();
        }
    }

    public class GearboxContractsValidator : BaseValidator
    {
        private static Memory Memory => App.memory;
        public override List<IBaseValidatorResult> Validate()
        {
            List<DisplayGearboxContract> displayedContracts = Memory.GearboxContracts.Select(item => new DisplayGearboxContract(item.Id)).ToList();
            // A team outside a playable championship gets no key, so its contracts are skipped in
            // the loop below.
            Dictionary<int, Dictionary<int, List<int>>> teamYearCompanyIds =
                Memory.AllTeams.Select(item => new DisplayTeam(item.Id)).Where(item => item.Championship?.Playable == true).ToDictionary(item => item.Id, _ => new Dictionary<int, List<int>>());

            foreach (DisplayGearboxContract contract in displayedContracts)
            {
                int teamId = contract.Team.Id;
                int companyId = contract.Company.Id;

                // The span is not capped here: a contract from year 10 to 14 adds the company to
                // all five years, ends included.
                for (int i = contract.YearStart; i <= contract.YearEnd; i++)
                {
                    if (teamYearCompanyIds.ContainsKey(teamId))
                    {
                        teamYearCompanyIds[teamId].TryAdd(i, new List<int>());
                        teamYearCompanyIds[teamId][i].Add(companyId);
                    }
                }
            }

            var checkYears = Enumerable.Range(Memory.Date.Year, 1).ToList();
            List<IBaseValidatorResult> errorResults = new List<IBaseValidatorResult>();
            foreach (var (teamId, yearCompanyIds) in teamYearCompanyIds)
            {
                // An empty map is swapped for a fresh one, so a team with no contracts keeps its
                // current-year entry only in this local. That is still enough for the team to be
                // reported as having no contract.
                var checkedYears = yearCompanyIds.Count > 0 ? yearCompanyIds : new Dictionary<int, List<int>>();

                foreach (int checkedYear in checkYears.Where(checkedYear => !checkedYears.ContainsKey(checkedYear)))
                {
                    checkedYears.Add(checkedYear, new List<int>());
                }

                // All years present are checked, including past and future contract years.
                foreach (var (year, companyIds) in checkedYears)
                {
                    int count = companyIds.Count;

                    if (count > 1 || count == 0)
                    {
                        errorResults.Add(new GearboxValidatorResult()
                        {
                            TeamId = teamId,
                            GearboxIds = companyIds,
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
