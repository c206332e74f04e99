/*
 * Stored skill definition, cacheable through ICache, keyed by Id and localized by LangCode.
 */
using Cache;

namespace Models.Person
{
    public class Skill : ICache
    {
        public int Id { get; set; }

        public string LangCode { get; set; }

        public string SkillType { get; set; }

        public bool Hidden { get; set; }
    }
}
