/*
 * Presents one fitted aero part. It resolves the row through a cached id lookup and exposes its
 * project, car and condition. It also finds pending repair and upgrade orders and switches to a
 * new project when an upgrade is applied. Writes to Condition go straight to the stored row.
 */
using System.Linq;
using Models.AeroComponent;
using Models.Suppliers.Brakes;
using Models.Team;
using static App;

namespace Models.Car
{
    public class DisplayCarAeroComponent: IBaseCarComponent
    {
        public int Id { get; set; }

        public CarAeroComponent Obj { get; set; }

        public DisplayAeroComponentProject Project
        {
            get { return new DisplayAeroComponentProject(Obj.ProjectId); }
        }

        public DisplayCar Car
        {
            get { return new DisplayCar(Obj.CarId); }
        }

        public int Condition
        {
            get { return Obj.Condition; }
            set { Obj.Condition = value; }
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
                // Aero parts are serviced at the project team's building whose type code is
                // Factory.
                return Project.Team.Buildings.FirstOrDefault(item => item.Type.LangCode == "Factory");
            }
        }

        public int RepairOrderId()
        {
            // Returns the first uncompleted repair order tied to this part's id, or -1 when there
            // is none.
            var order = memory.AeroComponentOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public int UpgradeOrderId()
        {
            var order = memory.AeroComponentOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted);
            return order == null ? -1 : order.Id;
        }

        public bool CanBeUpgrade() => Project.CanBeUpgrade();

        public int Level => Project.Level;

        public int UpgradeLevel
        {
            get {
                // A pending upgrade order sets the target level; without one, the project's own
                // UpgradeProject supplies it.
                var order = memory.AeroComponentOrders.Select(item => new DisplayAeroComponentOrder(item.Id)).FirstOrDefault(item => item.CarAeroComponent.Id == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted);
                return order == null ? Project.UpgradeProject.Level : order.UpgradeProject.Level;
            }
        }

        public void Upgrade(int id)
        {
            // Pointing the row at the new project also resets its condition to 100.
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        /// <summary>
        /// Because the property is expression-bodied, each read calls CacheFactory.Add with the
        /// aero table and returns an id-to-row function.
        /// </summary>
        private static System.Func<int, CarAeroComponent> Get => Cache.CacheFactory.Add("CarAeroComponents", memory.CarAeroComponents);

        public DisplayCarAeroComponent(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }
}
