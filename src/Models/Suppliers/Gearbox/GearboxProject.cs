/*
 * Stores a gearbox design's quality and reliability ratings, plus a view that derives its level
 * and compares it with the supplier's last project and owning team.
 */
using ExtUI;
using System.Linq;
using System.Collections.Generic;

namespace Models.Suppliers.Gearbox
{
    public class GearboxProject
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int Quality { get; set; }
        public int Reliability { get; set; }
    }

    public class DisplayGearboxProject : IDisplaySupplierProject
    {
        public int Id { get; set; }
        public GearboxProject Obj { get; set; }
        public DisplayGearboxCompany Company => new DisplayGearboxCompany(Obj.CompanyId);
        /// <summary>
        /// The average of the two ratings, rounded up: Quality 3 and Reliability 4 average 3.5,
        /// giving level 4.
        /// </summary>
        public int Level => System.Convert.ToInt32(System.Math.Ceiling(new List<int>()
            { Quality, Reliability}.Average()));
        public int Quality
        { get => Obj.Quality;
            set => Obj.Quality = value;
        }

        public int Reliability
        { get => Obj.Reliability;
            set => Obj.Reliability = value;
        }

        public bool IsOwnedTeam(int id)
        {
            // A company without a team gives null, which never equals an int, so the result is
            // false.
            return Company.Team?.Id == id;
        }
        public DisplayGearboxProject UpgradeProject => Company.Projects.LastOrDefault();
        public bool CanBeUpgrade()
        {
            // True only when this project is not the last one in the company's project list.
            return !(UpgradeProject.Id == Id);
        }

        public DisplayGearboxProject(int id)
        {
            Id = id;
            // First throws for an unknown id.
            Obj = App.memory.GearboxProjects.First(item => item.Id.Equals(id));
        }
    }
}
