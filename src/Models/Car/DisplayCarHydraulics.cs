/*
 * Wraps a car's hydraulics fetched through the "CarHydraulics" cache function. Ownership and
 * upgradability come from its DisplayHydraulicsProject, and Building is the first
 * HydraulicsFactory of the supplier company's team. Orders in App.memory.HydraulicsOrders are
 * matched to this unit to find open repair and upgrade orders and the level a pending upgrade will
 * reach.
 */
using System;
using System.Linq;
using Helpers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Hydraulics;

namespace Models.Car
{
    public class DisplayCarHydraulics : IBaseCarComponent
    {
        public int Id { get; set; }

        public CarHydraulics Obj { get; set; }

        public DisplayCar Car => new DisplayCar(Obj.CarId);

        public DisplayHydraulicsProject Project => new DisplayHydraulicsProject(Obj.ProjectId);

        public int Condition
        {
            get => Obj.Condition;
            set => Obj.Condition = value;
        }

        public bool IsOwnedTeam(int id)
        {
            return Project.IsOwnedTeam(id);
        }

        /// <summary>
        /// This is null when the supplier company has no team or the team has no buildings.
        /// </summary>
        public Team.DisplayTeamBuilding? Building => Project.Company.Team?.Buildings?.FirstOrDefault(item => item.Type.LangCode == "HydraulicsFactory");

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
        /// A pending upgrade order's target level takes priority; otherwise the project's
        /// UpgradeProject level is used. Each order is wrapped in a DisplayHydraulicsOrder so its
        /// CarHydraulics can be compared.
        /// </summary>
        public int UpgradeLevel => App.memory.HydraulicsOrders
                                       .Select(item => new DisplayHydraulicsOrder(item.Id))
                                       .FirstOrDefault(item => item.CarHydraulics.Id == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)
                                       ?.UpgradeProject
                                       .Level ?? Project.UpgradeProject.Level;

        /// <summary>
        /// Returns the Id of the first uncompleted repair order whose CarProjectId equals this
        /// unit's Id, or -1 when there is none.
        /// </summary>
        public int RepairOrderId()
        {
            return App.memory.HydraulicsOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted)?.Id ?? -1;
        }

        public int UpgradeOrderId()
        {
            return App.memory.HydraulicsOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)?.Id ?? -1;
        }

        /// <summary>
        /// A static expression-bodied property, so CacheFactory.Add is called on each access before
        /// the function is applied to the id.
        /// </summary>
        private static Func<int, CarHydraulics> Get => Cache.CacheFactory.Add("CarHydraulics", App.memory.CarHydraulics);

        public DisplayCarHydraulics(int id)
        {
            Id = id;

            Obj = Get(id);
        }
    }
}
