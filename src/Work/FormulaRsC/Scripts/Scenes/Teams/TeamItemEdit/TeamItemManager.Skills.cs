using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Manager;

namespace Scenes.Teams.TeamItemEdit
{
    public partial class TeamItemManagerEdit
    {
        static Memory Memory => App.memory;

        public static void GenerateSkills(DisplayManager manager)
        {
            double statsCount = 10 + 10 * (manager.Age / (60.0));
            List<ManagerSkillType> list = Enum.GetValues(typeof(ManagerSkillType)).Cast<ManagerSkillType>().ToList();
            var managerSkillTypes = list.Select(item => new KeyValuePair<ManagerSkillType, double>(item, 1.5))
                .ToDictionary(item => item.Key, item => item.Value);
            while (statsCount > 0)
            {
                int itemIndex = App.runtime.Rnd.Next(0, list.Count);
                var managerSkillType = list[itemIndex];
                if (managerSkillTypes[managerSkillType] <= 9)
                {
                    managerSkillTypes[managerSkillType]++;
                    statsCount--;
                }
            }

            foreach (ManagerSkillType skill in Enum.GetValues(typeof(ManagerSkillType)))
            {
                Memory.ManagerSkills.AddWithAutoId(new Assets.Models.Manager.ManagerSkill()
                {
                    Type = skill,
                    Value = new ParameterValue(managerSkillTypes[skill]),
                    ManagerId = manager.Id
                });
            }
        }
    }
}
