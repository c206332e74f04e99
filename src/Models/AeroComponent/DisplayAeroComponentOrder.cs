/*
 * Wraps an AeroComponentOrder found by id in App.memory and shows it through display objects for
 * its team, car aero component and target project. Each of these is built anew on every access.
 * Upgrade hands the order's UpgradeId to the car aero component's own Upgrade.
 */
using System;
using System.Linq;
using Models.Team;

namespace Models.AeroComponent
{
    public class DisplayAeroComponentOrder
    {
        public int Id { get; set; }
        
        public AeroComponentOrder Obj { get; set; }

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        
        public Car.DisplayCarAeroComponent CarAeroComponent => new Car.DisplayCarAeroComponent(Obj.CarProjectId);
        
        public DisplayAeroComponentProject UpgradeProject => new DisplayAeroComponentProject(Obj.UpgradeId);
        
        public Suppliers.Brakes.OrderTypes Type => Obj.Type;
        
        public int Cost => Obj.Cost;
        
        public bool IsCompleted
        {
            get => Obj.IsCompleted;
            set => Obj.IsCompleted = value;
        }

        public void Upgrade() => CarAeroComponent.Upgrade(Obj.UpgradeId);

        public DisplayAeroComponentOrder(int id)
        {
            Id = id;

            // FirstOrDefault leaves Obj null for an unknown id, and then every member except Id
            // throws NullReferenceException.
            Obj = App.memory.AeroComponentOrders.FirstOrDefault(item => item.Id == id);
        }
    }
}
