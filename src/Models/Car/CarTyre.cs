/*
 * Stores a tyre row that ties a tyre project to a car, with a condition.
 */
namespace Models.Car
{
    public class CarTyre
    {
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int CarId { get; set; }
        public int Condition { get; set; }
    }
}
