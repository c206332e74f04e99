/*
 * Wraps a StaffSkill fetched through CacheFactory, resolving its skill's LangCode, localized name
 * and DisplaySkill, and exposing the skill value with write-through.
 */
using Cache;
using System.Linq;

using Debug = System.Diagnostics.Debug;

namespace Models.Person.Staff
{
    public class DisplayStaffSkill
    {
        public int Id { get; set; }

        public StaffSkill Obj { get; set; }

        public string Name => Helpers.LangHelper.GetPhrase("Skills", LangCode);

        /// <summary>
        /// Scans App.memory.Skills on each read rather than using the Skill cache, and First throws
        /// when SkillId has no match.
        /// </summary>
        public string LangCode => App.memory.Skills.First(x => x.Id == Obj.SkillId).LangCode;

        public DisplaySkill Skill => new DisplaySkill(Obj.SkillId);

        /// <summary>
        /// Setting writes into the stored StaffSkill, so the change is seen by every view of it.
        /// </summary>
        public ParameterValue Value { get => Obj.Value; set => Obj.Value = value; }

        private static System.Func<int, StaffSkill> Get { get => CacheFactory.Add<StaffSkill>("StaffSkill", App.memory.StaffSkills); }
        public DisplayStaffSkill(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
