/*
 * Cacheable link giving a staff member's value for one skill.
 */
using Cache;

namespace Models.Person.Staff
{
    public class StaffSkill : ICache
    {
        public int Id { get; set; }

        public int StaffId { get; set; }

        public int SkillId { get; set; }

        /// <summary>
        /// DisplayStaff.Points converts this with ToInt32 for the "Level" skill.
        /// </summary>
        public ParameterValue Value { get; set; }
    }
}
