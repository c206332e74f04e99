/*
 * The four kinds of manager skill.
 */
namespace Models.Manager
{
    public enum ManagerSkillType { Negotiation, Management, Finance, Marketing }
}
