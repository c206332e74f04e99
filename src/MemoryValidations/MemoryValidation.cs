/*
 * Runs a fixed list of validators that each inspect App.memory and report problems.
 * ValidatorResults returns one result list per validator, in list order. IsValid asks each
 * validator in turn and stops at the first one that reports any result.
 */
using MemoryValidations.MemoryValidators;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations
{
    public class MemoryValidation
    {
        private List<BaseValidator> Validators { get; set; } = new List<BaseValidator>()
        {
            new TeamValidator(),
            new StaffValidation(),
            new StaffContractsValidator(),
            new DriverValidation(),
            new DriverContractsValidator(),
            new ManagerValidation(),
            new EngineContractsValidator(),
            new BrakesContractsValidator(),
            new SuspensionContractsValidator(),
            new HydraulicsContractsValidator(),
            new GearboxContractsValidator(),
            new TyreContractsValidator(),
        };

        public List<List<IBaseValidatorResult>> ValidatorResults()
        {
            return Validators.Select(item => item.Validate()).ToList();
        }

        public bool IsValid()
        {
            // Each IsValid call reruns that validator's Validate, so results are not cached
            // between this method and ValidatorResults.
            return Validators.All(item => item.IsValid());
        }
    }
}
