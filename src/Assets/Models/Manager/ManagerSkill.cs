/*
 * A manager's skill entry: its id, the manager's id, the skill type and its value, cacheable
 * through ICache's Id.
 */
using Cache;
using Models;
using Models.Manager;

namespace Assets.Models.Manager
{
    public class ManagerSkill : ICache
    {
        public int Id { get; set; }
        public int ManagerId { get; set; }
        public ManagerSkillType Type { get; set; }
        public ParameterValue Value { get; set; }
    }
}
