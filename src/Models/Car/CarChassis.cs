/*
 * Stores a car's chassis with its project, car and condition; IsMaking starts true, which
 * DisplayCar needs to treat it as the current chassis.
 */
using Cache;
using Models.Chassis;
using Models.Person.Staff;
using Models.Team;
using UnityEngine;

namespace Models.Car
{
    public class CarChassis : ICache
    {
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int CarId { get; set; }
        public int Condition { get; set; }
        public bool IsMaking { get; set; } = true;
    }
}
