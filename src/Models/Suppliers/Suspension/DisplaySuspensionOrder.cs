/*
 * View over one SuspensionOrder that resolves its car suspension, the project it currently uses
 * and the upgrade target project from stored ids.
 */
using Models.Car;
using Models.Team;
using Models.Suppliers.Suspension;
using Models.Suppliers.Brakes;

using System;
using System.Linq;

namespace Models.Suppliers.Suspension
{
    public class DisplaySuspensionOrder
    {
        public int Id { get; set; }
        public SuspensionOrder Obj { get; set; }
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        /// <summary>
        /// The current project comes from the car suspension, while UpgradeProject comes from the
        /// order's UpgradeId.
        /// </summary>
        public DisplaySuspensionProject Project => CarSuspension.Project;
        public DisplaySuspensionProject UpgradeProject => new DisplaySuspensionProject(Obj.UpgradeId);
        public DisplayCarSuspension CarSuspension => new DisplayCarSuspension(Obj.CarProjectId);
        public OrderTypes Type => Obj.Type;
        public int Cost => Obj.Cost;
        public bool IsCompleted
        {
            get => Obj.IsCompleted;
            set => Obj.IsCompleted = value;
        }

        public void Upgrade()
        {
            // Hands the target project id to the car suspension; IsCompleted is not changed here.
            CarSuspension.Upgrade(Obj.UpgradeId);
        }
        public DisplaySuspensionOrder(int id)
        {
            Id = id;
            // Leaves Obj null when no order matches.
            Obj = App.memory.SuspensionOrders.FirstOrDefault(item => item.Id == id);
        }
    }
}
