/*
 * Stores one aero part fitted to a car: the design project it follows, the car that holds it and
 * its condition.
 */
using Cache;
using Models.AeroComponent;
using Models.Person.Staff;
using Models.Suppliers.Brakes;
using Models.Team;
using UnityEngine;

namespace Models.Car
{
    public class CarAeroComponent : ICache
    {
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int CarId { get; set; }
        public int Condition { get; set; }
    }
}
