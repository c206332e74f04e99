/*
 * Wraps a stored car row and builds its team, driver, fitted components, colours and derived
 * ratings when they are read. Each property rebuilds its wrappers from App.memory on every read,
 * so results follow current memory, but repeated reads repeat the scans. Component lookups wrap
 * each stored row, compare the wrapper's car id, and yield null when the car has no such part.
 * Overall, Condition and GreenZone combine these lookups and need the parts they read to be
 * present.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;
using Models.Team;

namespace Models.Car
{
    public class DisplayCar
    {
        public int Id { get; set; }
        public Car Obj { get; set; }
        public DisplayTeam Team
        {
            get
            {
                return new DisplayTeam(Obj.TeamId);
            }
        }
        public DisplayDriver Driver
        {
            get
            {
                // A car with no assigned driver yields null rather than a wrapper.
                if (!Obj.DriverId.HasValue) return null;
                return new DisplayDriver(Obj.DriverId.Value);
            }
        }
        public DisplayCarEngine Engine
        {
            get
            {
                // Builds a wrapper for every stored engine and follows each one's Car, which looks
                // the car up again, before taking the first match; the other single-part
                // properties below use the same pattern.
                return App.memory.CarEngines.Select(item => new DisplayCarEngine(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public DisplayCarTyre Tyre
        {
            get
            {
                return App.memory.CarTyres.Select(item => new DisplayCarTyre(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public DisplayCarBrakes Brakes
        {
            get
            {
                return App.memory.CarBrakes.Select(item => new DisplayCarBrakes(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public DisplayCarGearbox Gearbox
        {
            get
            {
                return App.memory.CarGearboxes.Select(item => new DisplayCarGearbox(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public DisplayCarSuspension Suspension
        {
            get
            {
                return App.memory.CarSuspensions.Select(item => new DisplayCarSuspension(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public DisplayCarHydraulics Hydraulics
        {
            get
            {
                return App.memory.CarHydraulics.Select(item => new DisplayCarHydraulics(item.Id)).FirstOrDefault(item => item.Car.Id == Id);
            }
        }
        public Dictionary<int, UnityEngine.Color> Colors
        {
            get
            {
                return Team.Colors;
            }
        }
        public DisplayCarChassis ChassisProject
        {
            get
            {
                // Only the chassis for the current calendar year with IsMaking set counts as
                // fitted; otherwise the result is null.
                return App.memory.CarChassis.Select(item => new DisplayCarChassis(item.Id)).FirstOrDefault(item => item.Car.Id == Id && item.Project.Year == App.memory.Date.Year && item.IsMaking);
            }
        }
        public DisplayCarChassis NextYearChassisProject
        {
            get
            {
                // Next season's chassis is matched by year alone, with no IsMaking filter.
                return App.memory.CarChassis.Select(item => new DisplayCarChassis(item.Id)).FirstOrDefault(item => item.Car.Id == Id && item.Project.Year == (App.memory.Date.Year + 1));
            }
        }
        public Dictionary<string, DisplayCarAeroComponent> AeroComponents
        {
            get
            {
                // Keyed by the project's component type code, so two aero parts of the same type
                // on one car make ToDictionary throw.
                return App.memory.CarAeroComponents.Where(item => item.CarId == Id).Select(item => new DisplayCarAeroComponent(item.Id)).ToDictionary(component => component.Project.ComponentType.LangCode, component => component);
            }
        }
        public float Overall
        {
            get
            {
                // Only Power is cast to int before the 1.2 weight. For example, power 250 gives
                // 300, four qualities of 10 add 40, aero levels 3 and 2 add 5 and chassis level 5
                // adds 7, for 352 in total. Every part read here must exist, because none is
                // null-checked.
                return (int)Engine.Project.Power * 1.2f + Brakes.Project.Quality + Suspension.Project.Quality + Hydraulics.Project.Quality + Gearbox.Project.Quality + AeroComponents.Sum(x => x.Value.Project.Level) + ChassisProject.Level * 1.4f;
            }
        }
        public int Condition
        {
            get
            {
                // Tyre is not part of the average.
                var components = new List<IBaseCarComponent>() { Engine, Brakes, Gearbox, Suspension, Hydraulics, ChassisProject };
                components.AddRange(AeroComponents.Values);

                // Convert.ToInt32 rounds halves to even: with no aero parts, conditions 80, 90,
                // 85, 75, 70 and 95 average 82.5 and give 82.
                return System.Convert.ToInt32(components.Average(item => item.Condition));
            }
        }
        public int GreenZone
        {
            get
            {
                // Reads the improved green zone of the current-year chassis project.
                return ChassisProject.Project.GreenZone;
            }
        }
        public DisplayCar(int carId)
        {
            Id = carId;
            // Obj stays null when no stored car has this id, and reading Team then throws.
            Obj = App.memory.Cars.FirstOrDefault(x => x.Id == Id);
        }
    }
}
