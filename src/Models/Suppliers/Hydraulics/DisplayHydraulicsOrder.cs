/*
 * View over one stored hydraulics order that ties a team's car hydraulics to an upgrade project
 * and applies that upgrade when asked.
 */
using System.Linq;
using Models.Car;
using Models.Suppliers.Brakes;
using Models.Team;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayHydraulicsOrder
    {
        public int Id { get; set; }
        public HydraulicsOrder Obj { get; set; }
        public DisplayTeam Team => new(Obj.TeamId);
        /// <summary>
        /// The current project is read from the car component, while UpgradeProject comes from the
        /// order's UpgradeId.
        /// </summary>
        public DisplayHydraulicsProject Project => CarHydraulics.Project;
        public DisplayHydraulicsProject UpgradeProject => new(Obj.UpgradeId);
        public DisplayCarHydraulics CarHydraulics => new(Obj.CarProjectId);
        public OrderTypes Type => Obj.Type;
        public int Cost => Obj.Cost;
        public bool IsCompleted { get => Obj.IsCompleted; set => Obj.IsCompleted = value; }

        public DisplayHydraulicsOrder(int id)
        {
            Id = id;
            // Obj is null if no order has this id.
            Obj = App.memory.HydraulicsOrders.FirstOrDefault(item => item.Id == id);
        }

        public void Upgrade()
        {
            // Hands the stored UpgradeId to the car hydraulics to apply.
            CarHydraulics.Upgrade(Obj.UpgradeId);
        }
    }
}
