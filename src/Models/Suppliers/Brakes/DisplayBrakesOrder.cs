/*
 * Wraps a stored brakes order found by id, linking it to the car brakes it targets and to the
 * project it upgrades to.
 */
using System.Linq;
using Models.Car;
using Models.Team;

namespace Models.Suppliers.Brakes
{
    public class DisplayBrakesOrder
    {
        public int Id { get; set; }
        public BrakesOrder Obj { get; set; }
        public DisplayTeam Team { get { return new DisplayTeam(Obj.TeamId); } }
        /// <summary>
        /// The project currently on the car, as opposed to UpgradeProject, which is the order's
        /// target.
        /// </summary>
        public DisplayBrakesProject Project { get { return CarBrakes.Project; } }
        public DisplayBrakesProject UpgradeProject { get { return new DisplayBrakesProject(Obj.UpgradeId); } }
        public DisplayCarBrakes CarBrakes { get { return new DisplayCarBrakes(Obj.CarProjectId); } }
        public OrderTypes Type { get { return Obj.Type; } }
        public int Cost { get { return Obj.Cost; } }
        public bool IsCompleted { get { return Obj.IsCompleted; } set { Obj.IsCompleted = value; } }

        /// <summary>
        /// Applies the target project to the car brakes. IsCompleted is left unchanged and must be
        /// set separately.
        /// </summary>
        public void Upgrade()
        {
            CarBrakes.Upgrade(Obj.UpgradeId);
        }

        public DisplayBrakesOrder(int id)
        {
            Id = id;
            Obj = App.memory.BrakesOrders.FirstOrDefault(item => item.Id == id);
        }
    }
}
