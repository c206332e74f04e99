/*
 * Stores the hydraulics fitted to a car, naming its project, its car and its current condition.
 */
using Cache;
using Models.Suppliers.Brakes;
using Models.Person.Staff;
using Models.Team;
using UnityEngine;

namespace Models.Car
{
    public class CarHydraulics : ICache
    {
        public int Id { get; set; }
        public int ProjectId { get; set; }
        public int CarId { get; set; }
        public int Condition { get; set; }
    }
}
