/*
 * Checks that each team in a playable championship has exactly one suspension supplier per year.
 * Contracts are expanded year by year into a team to year to company ids map. Where no contract
 * covers the current in-game year, that year is added with an empty list. Every year with no
 * company or with several becomes a result whose message names the team and the year, and also the
 * companies when there are several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models.Suppliers.Suspension;
using Models.Team;

namespace MemoryValidations.MemoryValidators;

public class SuspensionValidatorResult : IBaseValidatorResult
{
    public int TeamId { get; set; }
    public List<int> SuspensionsIds { get; set; }
    public int Year { get; set; }
    
    public bool NoContracts { get; set; }
    public bool MultipleContracts { get; set; }
    

    public string Message()
    {
        // MultipleContracts is tested first, so a result with both flags set reads as multiple;
        // one with neither flag set throws ArgumentException.
        if (MultipleContracts)
        {
            return LangHelper.GetPhrase("SuspensionContractValidator", "SuspensionContractsValidatorMultipleContractsResult")
                .Format(new Dictionary<string, object>()
                {
                    {"TeamName", new DisplayTeam(TeamId).Name },
                    {"CompanyList", string.Join(", ", 
                        SuspensionsIds.Select(item => new DisplaySuspensionCompany(item).Name))},
                    {"Year", Year }
                });
        }
        if (NoContracts)
        {
            return LangHelper.GetPhrase("SuspensionContractValidator", "SuspensionContractsValidatorNoContractsResult")
                .Format(new Dictionary<string, object>()
                {
                    {"TeamName", new DisplayTeam(TeamId).Name },
                    {"Year", Year }
                });
        }

        throw new ArgumentException();
    }
}
public class SuspensionContractsValidator : BaseValidator
{
    private static Memory Memory => App.memory;

    public override List<IBaseValidatorResult> Validate()
    {
        var suspensionContracts = Memory.SuspensionContracts
            .Select(item => new DisplaySuspensionContract(item.Id))
            .ToList();

        // Teams outside playable championships get no entry, so their contracts are dropped by the
        // ContainsKey check below.
        Dictionary<int, Dictionary<int, List<int>>> teamYearSupplier = Memory.AllTeams
            .Select(item => new DisplayTeam(item.Id))
            .Where(item => item.Championship?.Playable ?? false)
            .ToDictionary(item => item.Id,
                _ => new Dictionary<int, List<int>>());

        foreach (var suspensionContract in suspensionContracts)
        {
            var teamId = suspensionContract.Team.Id;
            var companyId = suspensionContract.Company.Id;

            // Both ends are inclusive; a contract whose start year is after its end year adds
            // nothing.
            for (var year = suspensionContract.YearStart; year <= suspensionContract.YearEnd; year++)
            {
                if (teamYearSupplier.ContainsKey(teamId))
                {
                    teamYearSupplier[teamId].TryAdd(year, new List<int>());
                    teamYearSupplier[teamId][year].Add(companyId);
                }
            }
        }

        var years = Enumerable.Range(Memory.Date.Year, 1).ToList();

        var validatorResults = new List<IBaseValidatorResult>();

        foreach (var (teamId, checkedYears) in teamYearSupplier)
        {
            // Only the current year is padded, so a team with no supplier this year yields
            // NoContracts.
            foreach (var year in years.Where(checkedYear => !checkedYears.ContainsKey(checkedYear)))
            {
                checkedYears.Add(year, new List<int>());
            }

            foreach (var entry in checkedYears)
            {
                var year = entry.Key;
                var suspensionsIds = entry.Value;

                // Skips exactly one supplier; a count of 0, or of 2 and more, becomes a result.
                // The list itself is stored so the message can name each company.
                if (suspensionsIds.Count is <= 1 and not 0) continue;

                validatorResults.Add(new SuspensionValidatorResult
                {
                    TeamId = teamId,
                    SuspensionsIds = suspensionsIds,
                    Year = year,
                    NoContracts = suspensionsIds.Count == 0,
                    MultipleContracts = suspensionsIds.Count > 1
                });
            }
        }

        return validatorResults;
    }
}
