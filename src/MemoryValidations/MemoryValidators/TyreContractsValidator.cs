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
            var list = Memory.TyreContracts.Select(item => new DisplayTyreContract(item.Id)).ToList();
            var date = Memory.AllTeams.Select(item => new DisplayTeam(item.Id)).Where(item => item.Championship?.Playable == true)
                .ToDictionary(item => item.Id, _ => new Dictionary<int, List<int>>());
            foreach (var tyreContract in list)
            {
                var teamId = tyreContract.Team.Id;
                var contractId = tyreContract.Company.Id;
                for (var year = tyreContract.YearStart; year <= tyreContract.YearEnd; year++)
                {
                    if(!date.ContainsKey(teamId)) continue;
                    date[teamId].TryAdd(year, new List<int>());
                    date[teamId][year].Add(contractId);
                }
            }
            var list2 = new List<IBaseValidatorResult>();
            foreach (var (teamId, yearsDict) in date)
            {
                var contractsByYear = yearsDict;
                contractsByYear.TryAdd(Memory.Date.Year, new List<int>());
                foreach (var (key, value) in contractsByYear)
                {
                    var year = key;
                    var ids = value;
                    switch (ids.Count)
                    {
                        case > 1:
                        case 0:
                            list2.Add(new TyreValidatorResult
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

            return list2;
        }
    }
}
