/*
 * Flags each manager whose age falls outside 16 to 99 inclusive and records the manager, the team
 * from their contract and the age. Message renders one such record as a localized sentence.
 */
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Manager;
using Models.Team;

namespace MemoryValidations.MemoryValidators
{
    public class ManagerValidatorResult : IBaseValidatorResult
    {
        public int ManagerId { get; set; }
        public int TeamId { get; set; }
        public int Age { get; set; }

        public string Message()
        {
            DisplayManager manager = new(ManagerId);
            DisplayTeam team = new(TeamId);

            return LangHelper.GetPhrase("ManagersValidator", "ManagerValidatorResult")
                .Format(new()
                {
                    {"ManagerName", manager.Name},
                    {"TeamName", team.Name},
                    {"Age", Age}
                });
        }
    }

    public class ManagerValidation : BaseValidator
    {
        public override List<IBaseValidatorResult> Validate()
        {
            return App.memory.Managers.Select(item => new DisplayManager(item.Id))
                .Where(item =>
                {
                    int age = item.Age;

                    // An age of 15 or 100 is reported, while 16 and 99 pass.
                    return !(age >= 16 && age <= 99);
                })
                .ToList()
                .Select(manager => new ManagerValidatorResult
                {
                    ManagerId = manager.Id,
                    TeamId = manager.ManagerContract.Team.Id,
                    Age = manager.Age
                })
                .Cast<IBaseValidatorResult>()
                .ToList();
        }
    }
}
