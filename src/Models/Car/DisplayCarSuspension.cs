/*
 * Wraps a car's suspension fetched through the "CarSuspension" cache function, with ownership and
 * upgradability taken from its DisplaySuspensionProject. Building is the supplier company team's
 * first SuspensionFactory. Orders in App.memory.SuspensionOrders are matched to this suspension to
 * find open repair and upgrade orders and the level a pending upgrade will reach.
 */
using System;
using System.Linq;
using Helpers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Suspension;

namespace Models.Car
{
    public class DisplayCarSuspension : IBaseCarComponent
    {
        public int Id { get; set; }

        public CarSuspension Obj { get; set; }

        public DisplayCar Car => new DisplayCar(Obj.CarId);

        public DisplaySuspensionProject Project => new DisplaySuspensionProject(Obj.ProjectId);

        public int Condition
        {
            get => Obj.Condition;
            set => Obj.Condition = value;
        }

        public bool IsOwnedTeam(int id)
        {
            return Project.IsOwnedTeam(id);
        }

        public bool CanBeUpgrade() => Project.CanBeUpgrade();

        /// <summary>
        /// This is null when the supplier company has no team or the team has no buildings.
        /// </summary>
        public Team.DisplayTeamBuilding? Building => Project.Company.Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "SuspensionFactory");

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
        /// A pending upgrade order's target level takes priority; otherwise the project's
        /// UpgradeProject level is used. Each order is wrapped in a DisplaySuspensionOrder so its
        /// CarSuspension can be compared.
        /// </summary>
        public int UpgradeLevel => App.memory.SuspensionOrders
                                       .Select(item => new DisplaySuspensionOrder(item.Id))
                                       .FirstOrDefault(item => item.CarSuspension.Id == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)
                                       ?.UpgradeProject
                                       .Level ?? Project.UpgradeProject.Level;

        public int RepairOrderId()
        {
            return App.memory.SuspensionOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted)?.Id ?? -1;
        }

        /// <summary>
        /// Returns the Id of the first uncompleted upgrade order whose CarProjectId equals this
        /// suspension's Id, or -1 when there is none.
        /// </summary>
        public int UpgradeOrderId()
        {
            return App.memory.SuspensionOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)?.Id ?? -1;
        }

        /// <summary>
        /// A static expression-bodied property, so CacheFactory.Add is called on each access before
        /// the function is applied to the id.
        /// </summary>
        private static Func<int, CarSuspension> Get => Cache.CacheFactory.Add("CarSuspension", App.memory.CarSuspensions);

        public DisplayCarSuspension(int id)
        {
            Id = id;

            Obj = Get(id);
        }
    }
}
