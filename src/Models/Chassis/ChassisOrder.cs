/*
 * Stores chassis upgrade orders as plain records and wraps them in a view object. The view object
 * looks the order up by id in the in-memory game data, then builds team, chassis and
 * upgrade-project views from the stored ids each time they are read. Completion status is written
 * straight through to the stored order. Upgrade hands the order's upgrade id to the chassis view.
 */
using System.Linq;
using Models.Car;
using Models.Suppliers.Brakes;
using Models.Team;

namespace Models.Chassis
{
    public class ChassisOrder
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public int CarProjectId { get; set; }
        public int UpgradeId { get; set; }
        public OrderTypes Type { get; set; }
        public int Cost { get; set; }
        public bool IsCompleted { get; set; }
    }

    public class DisplayChassisOrder
    {
        public int Id { get; set; }
        public ChassisOrder Obj { get; set; }
        /// <summary>
        /// Each read builds a new view from TeamId, so nothing is cached between accesses.
        /// </summary>
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public DisplayCarChassis CarChassis => new DisplayCarChassis(Obj.CarProjectId);
        public DisplayChassisProject UpgradeProject => new DisplayChassisProject(Obj.UpgradeId);
        public OrderTypes Type => Obj.Type;
        public int Cost => Obj.Cost;
        /// <summary>
        /// Writes through to the stored order, so setting this changes the shared record in
        /// App.memory.
        /// </summary>
        public bool IsCompleted { get => Obj.IsCompleted; set => Obj.IsCompleted = value; }

        public void Upgrade()
        {
            // CarChassis builds a fresh chassis view from CarProjectId, and Upgrade is applied to
            // that view using this order's UpgradeId.
            CarChassis.Upgrade(Obj.UpgradeId);
        }

        public DisplayChassisOrder(int id)
        {
            Id = id;
            // FirstOrDefault leaves Obj null when no order has this id, and then every property
            // that reads Obj throws.
            Obj = App.memory.ChassisOrders.FirstOrDefault(item => { return item.Id == id; });
        }
    }
}
