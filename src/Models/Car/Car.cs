/*
 * Stores one car and links it to a team, an optional driver and a wear value.
 */
namespace Models.Car
{
    public class Car
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public int? DriverId { get; set; }
        public double Wear { get; set; }
    }
}
