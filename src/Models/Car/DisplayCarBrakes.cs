/*
 * Presents the brake unit on a car. The row comes from a cached id lookup, and the wrapper links
 * it to its car and brake project. Ownership and upgrade checks are passed to that project, and
 * uncompleted repair and upgrade orders are tracked from the brakes order table. Upgrading points
 * the row at a new project and sets its condition to 100.
 */
using System;
using System.Linq;
using Models.Suppliers.Brakes;
using Models.Person.Staff;
using Models.Team;
using Newtonsoft.Json;

namespace Models.Car
{
    public class DisplayCarBrakes : IBaseCarComponent
    {
        public int Id { get; set; }

        public CarBrakes Obj { get; set; }

        public DisplayCar Car
        {
            get { return new DisplayCar(Obj.CarId); }
        }

        public DisplayBrakesProject Project
        {
            get { return new DisplayBrakesProject(Obj.ProjectId); }
        }

        public int Condition
        {
            get { return Obj.Condition; }
            set { Obj.Condition = value; }
        }

        public bool IsOwnedTeam(int id)
        {
            // Ownership is decided by the brake project, unlike the chassis and aero wrappers,
            // which return true for any id.
            return Project.IsOwnedTeam(id);
        }

        public DisplayTeamBuilding Building
        {
            get
            {
                // Null when the supplying company has no team or that team has no buildings;
                // otherwise the first building whose type code is BrakesFactory.
                return Project.Company.Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "BrakesFactory");
            }
        }

        public int RepairOrderId()
        {
            // Returns -1 when no repair order is open for this unit.
            var order = App.memory.BrakesOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public int UpgradeOrderId()
        {
            var order = App.memory.BrakesOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public bool CanBeUpgrade() => Project.CanBeUpgrade();
        public void Upgrade(int id)
        {
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        public int Level => Project.Level;

        public int UpgradeLevel
        {
            get
            {
                var order = App.memory.BrakesOrders.Select(item => new DisplayBrakesOrder(item.Id)).FirstOrDefault(item => item.CarBrakes.Id == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted);
                // A pending upgrade order's target project sets the level; otherwise the project's
                // UpgradeProject does.
                return order == null ? Project.UpgradeProject.Level : order.UpgradeProject.Level;
            }
        }
        private static System.Func<int, CarBrakes> Get
        {
            get
            {
                // Each read passes the brakes table to CacheFactory under the key CarBrakes and
                // returns its id lookup.
                return Cache.CacheFactory.Add("CarBrakes", App.memory.CarBrakes);
            }
        }

        public DisplayCarBrakes(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
