/*
 * Records a team's order to upgrade a car's gearbox, plus a view that resolves the team, the car's
 * gearbox, its current project and the target upgrade project by id on each read.
 */
using System.Linq;
using ExtUI;
using Models.Car;
using Models.Team;

namespace Models.Suppliers.Gearbox
{
    public class GearboxOrder
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public int CarProjectId { get; set; }
        public int UpgradeId { get; set; }
        public Brakes.OrderTypes Type { get; set; }
        public int Cost { get; set; }
        public bool IsCompleted { get; set; }
    }

    public class DisplayGearboxOrder
    {
        public int Id { get; set; }
        public GearboxOrder Obj { get; set; }
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        /// <summary>
        /// The project the car's gearbox carries now, as opposed to UpgradeProject, the target
        /// named by UpgradeId.
        /// </summary>
        public DisplayGearboxProject Project => CarGearbox.Project;
        public DisplayGearboxProject UpgradeProject => new DisplayGearboxProject(Obj.UpgradeId);
        public DisplayCarGearbox CarGearbox => new DisplayCarGearbox(Obj.CarProjectId);
        public Brakes.OrderTypes Type => Obj.Type;

        public int Cost => Obj.Cost;

        public bool IsCompleted {
            get => Obj.IsCompleted;
            set => Obj.IsCompleted = value;
        }
        
        /// <summary>
        /// Passes the target project id to the car gearbox's Upgrade; IsCompleted is left unchanged
        /// here.
        /// </summary>
        public void Upgrade()
        {
            CarGearbox.Upgrade(Obj.UpgradeId);
        }

        public DisplayGearboxOrder(int id)
        {
            Id = id;
            // An unknown id leaves Obj null.
            Obj = App.memory.GearboxOrders
                .FirstOrDefault(item => item.Id == id);
        }
    }
}
