/*
 * Wraps a stored Skill fetched by Id through a CacheFactory lookup, exposing its lang code, type
 * and hidden flag plus a name localized from the "Skills" phrase group.
 */
using Cache;

using Debug = System.Diagnostics.Debug;

namespace Models.Person
{
    public class DisplaySkill
    {
        public int Id { get; set; }

        public Skill Obj { get; set; }

        public string Name { get => Helpers.LangHelper.GetPhrase("Skills", LangCode); }

        public string LangCode { get => Obj.LangCode; }
        public string SkillType { get => Obj.SkillType; }
        public bool Hidden { get => Obj.Hidden; }
        /// <summary>
        /// The getter calls CacheFactory.Add again on every read, passing the "Skill" key and
        /// App.memory.Skills, and the constructor invokes the returned function with the Id.
        /// </summary>
        private static System.Func<int, Skill> Get { get => CacheFactory.Add<Skill>("Skill", App.memory.Skills); }
        public DisplaySkill(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
