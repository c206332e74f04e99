/*
 * Wraps a car's gearbox fetched through the "CarGearboxes" cache function and leaves ownership and
 * upgrade checks to its DisplayGearboxProject. Building is the first GearboxFactory of the
 * supplier company's team, or null when the company has no team or buildings. Open repair and
 * upgrade orders are found in App.memory.GearboxOrders by matching CarProjectId to this gearbox's
 * Id, and -1 means none.
 */
using System;
using System.Linq;
using Helpers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Gearbox;

namespace Models.Car
{
    public class DisplayCarGearbox : IBaseCarComponent
    {
        public int Id { get; set; }

        public CarGearbox Obj { get; set; }

        public DisplayCar Car => new DisplayCar(Obj.CarId);

        public DisplayGearboxProject Project => new DisplayGearboxProject(Obj.ProjectId);

        public int Condition
        {
            get => Obj.Condition;
            set => Obj.Condition = value;
        }

        public bool IsOwnedTeam(int id)
        {
            return Project.IsOwnedTeam(id);
        }

        public Team.DisplayTeamBuilding? Building => Project.Company.Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "GearboxFactory");

        public bool CanBeUpgrade() => Project.CanBeUpgrade();

        /// <summary>
        /// Switches to project id and resets Condition to 100.
        /// </summary>
        public void Upgrade(int id)
        {
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        public int Level => Project.Level;

        /// <summary>
        /// Taken from the project's own upgrade target; pending orders are not consulted here.
        /// </summary>
        public int UpgradeLevel => Project.UpgradeProject.Level;

        public int RepairOrderId()
        {
            return App.memory.GearboxOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted)?.Id ?? -1;
        }

        public int UpgradeOrderId()
        {
            return App.memory.GearboxOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)?.Id ?? -1;
        }

        /// <summary>
        /// A static expression-bodied property, so CacheFactory.Add is called on each access before
        /// the function is applied to the id.
        /// </summary>
        private static Func<int, CarGearbox> Get => Cache.CacheFactory.Add("CarGearboxes", App.memory.CarGearboxes);

        public DisplayCarGearbox(int id)
        {
            Id = id;

            Obj = Get(id);
        }
    }
}
