/*
 * Wraps a car's tyres found by id and, like DisplayCarEngine, derives the upgrade target from the
 * team's tyre contract. It has no order lookups or building, and IsOwnedTeam is always false.
 */
using System;
using System.Linq;
using Helpers;
using Models.Suppliers.Tyre;

namespace Models.Car
{
    public class DisplayCarTyre
    {
        public int Id { get; set; }
        
        public CarTyre Obj { get; set; }

        public DisplayCar Car => new DisplayCar(Obj.CarId);

        public DisplayTyreProject Project => new DisplayTyreProject(Obj.ProjectId);

        public DisplayTyreProject UpgradeProject
        {
            get
            {
                var projects = Project.Company.Projects;
                var contract = Car.Team.TyreContract;

                // With no tyre contract the target is the current project, so CanBeUpgrade is
                // false.
                if (contract == null) return Project;

                var currentIndex = projects.FindIndex(item => item.Id == Project.Id);
                // With 4 projects and a Client contract the cap is index 1, so a current project
                // at index 0 gets projects[1]. If the current project is not in the list,
                // FindIndex gives -1 and the cap alone decides.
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

        public int Condition
        {
            get => Obj.Condition;
            set => Obj.Condition = value;
        }
        
        public bool IsOwnedTeam(int id)
        {
            return false;
        }
        public bool CanBeUpgrade() => UpgradeProject.Id != Project.Id;

        /// <summary>
        /// Switches to project id and resets Condition to 100.
        /// </summary>
        public void Upgrade(int id)
        {
            Obj.ProjectId = id;
            Obj.Condition = 100;
        }

        public DisplayCarTyre(int id)
        {
            Id = id;

            // First throws InvalidOperationException when no tyre has this id.
            Obj = App.memory.CarTyres.First(item => item.Id == id);
        }
    }
}
