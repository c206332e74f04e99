/*
 * Records a team's order to upgrade a car's engine, plus a view that resolves the team, the car's
 * engine, the project it now carries and the target upgrade project by id on each read.
 */
using System.Linq;
using ExtUI;
using Models.Car;
using Models.Team;

namespace Models.Suppliers.Engine
{
    public class EngineOrder
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public int CarProjectId { get; set; }
        public int UpgradeId { get; set; }
        public Brakes.OrderTypes Type { get; set; }
        public int Cost { get; set; }
        public bool IsCompleted { get; set; }
    }

    public class DisplayEngineOrder
    {
        public int Id { get; set; }
        public EngineOrder Obj { get; set; }
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public DisplayCarEngine CarEngine => new DisplayCarEngine(Obj.CarProjectId);
        /// <summary>
        /// The project the car's engine carries now, as opposed to UpgradeProject, the target named
        /// by UpgradeId.
        /// </summary>
        public DisplayEngineProject Project => CarEngine.Project;
        public DisplayEngineProject UpgradeProject => new DisplayEngineProject(Obj.UpgradeId);
        public Brakes.OrderTypes Type => Obj.Type;

        public int Cost => Obj.Cost;

        public bool IsCompleted {
            get => Obj.IsCompleted;
            set => Obj.IsCompleted = value;
        }
        
        /// <summary>
        /// Passes the target project id to the car engine's Upgrade; IsCompleted is left unchanged
        /// here.
        /// </summary>
        public void Upgrade()
        {
            CarEngine.Upgrade(Obj.UpgradeId);
        }

        public DisplayEngineOrder(int id)
        {
            Id = id;
            // An unknown id leaves Obj null.
            Obj = App.memory.EngineOrders
                .FirstOrDefault(item => item.Id == id);
        }
    }
}
