/*
 * Presents a car's chassis. The row is fetched through a cached lookup keyed CarChassis, and the
 * wrapper exposes its project, condition and IsMaking flag. It finds open repair and upgrade
 * orders in the chassis order table and points the row at a new project on upgrade. Its order
 * types are shared with the brakes supplier model.
 */
using System.Linq;
using Models.Chassis;
using Models.Person.Staff;
using Models.Team;
using static App;

namespace Models.Car
{
    public class DisplayCarChassis: IBaseCarComponent
    {
        public int Id { get; set; }

        public CarChassis Obj { get; set; }

        public DisplayCar Car
        {
            get { return new DisplayCar(Obj.CarId); }
        }

        public DisplayChassisProject Project
        {
            get { return new DisplayChassisProject(Obj.ProjectId); }
        }

        public int Condition
        {
            get { return Obj.Condition; }
            set { Obj.Condition = value; }
        }

        /// <summary>
        /// DisplayCar treats only rows with this flag set as the current-year chassis, so clearing
        /// it hides the chassis from that lookup.
        /// </summary>
        public bool IsMaking
        {
            get { return Obj.IsMaking; }
            set { Obj.IsMaking = value; }
        }

        public bool IsOwnedTeam(int id)
        {
            // Reports ownership for any team id.
            return true;
        }

        public DisplayTeamBuilding Building
        {
            get
            {
                // Chassis work uses the project team's building whose type code is Factory.
                return Project.Team.Buildings.FirstOrDefault(item => item.Type.LangCode == "Factory");
            }
        }

        public int RepairOrderId()
        {
            // Compares each order's CarProjectId with this chassis id and returns -1 when no
            // repair is pending.
            var order = memory.ChassisOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == Models.Suppliers.Brakes.OrderTypes.Repair && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public int UpgradeOrderId()
        {
            var order = memory.ChassisOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == Models.Suppliers.Brakes.OrderTypes.Upgrade && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public bool CanBeUpgrade() => Project.CanBeUpgrade();

        public int Level => Project.Level;

        public int UpgradeLevel
        {
            get {
                // Here the match goes through each order's CarChassis wrapper; a pending order's
                // target project gives the level, otherwise the project's UpgradeProject does.
                var order = memory.ChassisOrders.Select(item => new DisplayChassisOrder(item.Id)).FirstOrDefault(item => item.CarChassis.Id == Id && item.Type == Models.Suppliers.Brakes.OrderTypes.Upgrade && !item.IsCompleted);
                return order == null ? Project.UpgradeProject.Level : order.UpgradeProject.Level;
            }
        }

        public void Upgrade(int id)
        {
            // Upgrading sets the new project id and a condition of 100 together.
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        /// <summary>
        /// Each read calls CacheFactory.Add with the chassis table, and the constructor uses the
        /// returned id lookup.
        /// </summary>
        private static System.Func<int, CarChassis> Get => Cache.CacheFactory.Add("CarChassis", memory.CarChassis);

        public DisplayCarChassis(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
