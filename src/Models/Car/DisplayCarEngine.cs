/*
 * Wraps a car's engine fetched through the "CarEngines" cache function and works out its upgrade
 * target from the team's engine contract. Orders in App.memory.EngineOrders are matched to this
 * engine to find open repair and upgrade orders and the level a pending upgrade will reach.
 * Upgrade moves the engine to a new project and restores full condition.
 */
using System;
using System.Linq;
using Helpers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Engine;

namespace Models.Car
{
    public class DisplayCarEngine : IBaseCarComponent
    {
        public int Id { get; set; }

        public CarEngine Obj { get; set; }

        public DisplayEngineProject Project => new DisplayEngineProject(Obj.ProjectId);

        public DisplayEngineProject UpgradeProject
        {
            get
            {
                var projects = Project.Company.Projects;
                var contract = Car.Team.EngineContract;

                // With no contract the target is the current project, so CanBeUpgrade is false.
                if (contract == null) return Project;

                var currentIndex = projects.FindIndex(item => item.Id == Project.Id);
                // The contract caps the index at Count-3 for Client, Count-2 for Partner and
                // Count-1 for Work, and a current index already above the cap is kept. With 5
                // projects, current index 1 and a Partner contract, the target is projects[3];
                // with current index 4 it stays projects[4].
                var possibleIndex = projects.Count - contract.Type switch
                {
                    ContractType.Client => 3,
                    ContractType.Partner => 2,
                    ContractType.Work => 1,
                    _ => throw new ArgumentOutOfRangeException(),
                };

                var upgradeIndex = Math.Max(currentIndex, possibleIndex);
                return projects[upgradeIndex];
            }
        }

        public DisplayCar Car => new DisplayCar(Obj.CarId);

        public int Condition
        {
            get => Obj.Condition;
            set => Obj.Condition = value;
        }

        /// <summary>
        /// Engines are never reported as owned by a team, and Building is always null.
        /// </summary>
        public bool IsOwnedTeam(int id)
        {
            return false;
        }

        public Team.DisplayTeamBuilding? Building => null;

        /// <summary>
        /// Returns the Id of the first uncompleted repair order whose CarProjectId equals this
        /// engine's Id, or -1 when there is none.
        /// </summary>
        public int RepairOrderId()
        {
            return App.memory.EngineOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Repair && !item.IsCompleted)?.Id ?? -1;
        }

        public int UpgradeOrderId()
        {
            return App.memory.EngineOrders.FirstOrDefault(item => item.CarProjectId == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)?.Id ?? -1;
        }

        /// <summary>
        /// The caller chooses the project id; Condition is reset to 100 along with it.
        /// </summary>
        public void Upgrade(int id)
        {
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        public int Level => Project.Level;

        /// <summary>
        /// A pending upgrade order's target level takes priority; otherwise this is the level
        /// UpgradeProject would reach. Each order is wrapped in a DisplayEngineOrder so its
        /// CarEngine can be compared.
        /// </summary>
        public int UpgradeLevel => App.memory.EngineOrders
                                       .Select(item => new DisplayEngineOrder(item.Id))
                                       .FirstOrDefault(item => item.CarEngine.Id == Id && item.Type == OrderTypes.Upgrade && !item.IsCompleted)
                                       ?.UpgradeProject
                                       .Level ?? UpgradeProject.Level;

        public bool CanBeUpgrade() => UpgradeProject.Id != Project.Id;

        /// <summary>
        /// A static expression-bodied property, so CacheFactory.Add is called on each access before
        /// the function is applied to the id.
        /// </summary>
        private static Func<int, CarEngine> Get => Cache.CacheFactory.Add("CarEngines", App.memory.CarEngines);

        public DisplayCarEngine(int id)
        {
            Id = id;

            Obj = Get(id);
        }
    }
}
