/*
 * Turns one engine contract problem for a team and year into a localized message, in the same
 * shape as the brakes result. The multiple-contracts phrase lists every company name, and the
 * no-contracts phrase names only the team and year.
 */
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Engine;
using Models.Team;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations.MemoryValidators
{
    public class EngineValidatorResult : IBaseValidatorResult
    {
        public int TeamId { get; set; }
        /// <summary>
        /// Company ids are read only in the multiple-contracts case, and each is resolved to a name
        /// through DisplayEngineCompany.
        /// </summary>
        public List<int> EnginesIds { get; set; }
        public int Year { get; set; }
        public bool NoContracts { get; set; }
        public bool MultipleContracts { get; set; }

        public string Message()
        {
            // MultipleContracts is tested first, so it wins if both flags are set. With neither
            // set, the method throws ArgumentException instead of returning text.
            return MultipleContracts
                ? LangHelper.GetPhrase("EngineContractValidator", "EngineContractsValidatorMultipleContractsResult").Format(new Dictionary<string, object>()
                {
                    {
                        "TeamName",
                        new DisplayTeam(TeamId).Name
                    },
                    {
                        "CompanyList",
                        string.Join(", ", EnginesIds.Select(item => new DisplayEngineCompany(item).Name))
                    },
                    {
                        "Year",
                        Year
                    }
                })
                : NoContracts
                ? LangHelper.GetPhrase("EngineContractValidator", "EngineContractsValidatorNoContractsResult").Format(new Dictionary<string, object>()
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
}
