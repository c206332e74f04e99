/*
 * Holds one tyre contract problem for a team in a year and turns it into a localized message,
 * which also names the tyre companies when there are several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models.Suppliers.Tyre;
using Models.Team;

namespace MemoryValidations.MemoryValidators;

public class TyreValidatorResult : IBaseValidatorResult
{
    public int TeamId { get; set; }
    public List<int> TyresIds { get; set; }
    public int Year { get; set; }
    
    public bool NoContracts { get; set; }
    public bool MultipleContracts { get; set; }
    

    public string Message()
    {
        // Multiple contracts take priority over NoContracts; a result with neither flag set
        // reaches the ArgumentException at the end.
        if (MultipleContracts)
        {
            return LangHelper.GetPhrase("TyreContractValidator", "TyreContractsValidatorMultipleContractsResult")
                .Format(new Dictionary<string, object>()
                {
                    {"TeamName", new DisplayTeam(TeamId).Name },
                    {"CompanyList", string.Join(", ", 
                        TyresIds.Select(item => new DisplayTyreCompany(item).Name))},
                    {"Year", Year }
                });
        }
        if (NoContracts)
        {
            return LangHelper.GetPhrase("TyreContractValidator", "TyreContractsValidatorNoContractsResult")
                .Format(new Dictionary<string, object>()
                {
                    {"TeamName", new DisplayTeam(TeamId).Name },
                    {"Year", Year }
                });
        }

        throw new ArgumentException();
    }
}
