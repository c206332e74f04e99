/*
 * Stored record linking a manager by ManagerId to a trait by TraitId with a numeric value.
 */
namespace Models.Manager
{
    public class ManagerTrait
    {
        public int Id { get; set; }
        public int ManagerId { get; set; }
        public int TraitId { get; set; }
        public double Value { get; set; }
    }

}
