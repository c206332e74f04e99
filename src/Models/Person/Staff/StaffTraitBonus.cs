/*
 * Record pairing a TraitId with a named bonus and its double Value.
 */
using Cache;

namespace Models.Person.Staff
{
    public class StaffTraitBonus
    {
        public int Id { get; set; }

        public int TraitId { get; set; }

        public string BonusName { get; set; }

        public double Value { get; set; }
    }
}
