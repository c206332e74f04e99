/*
 * View over a hydraulics project that derives a level from its two stats and checks whether its
 * company has produced a newer project.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Hydraulics
{
    public class DisplayHydraulicsProject : IDisplaySupplierProject
    {
        public int Id { get; set; }
        public HydraulicsProject Obj { get; set; }
        public DisplayHydraulicsCompany Company => new(Obj.CompanyId);

        /// <summary>
        /// Mean of Quality and Reliability, rounded up: 70 and 75 average 72.5, giving 73.
        /// </summary>
        public int Level => Convert.ToInt32(Math.Ceiling(new List<int> { Quality, Reliability }.Average()));

        public int Quality { get => Obj.Quality; set => Obj.Quality = value; }
        public int Reliability { get => Obj.Reliability; set => Obj.Reliability = value; }

        public bool IsOwnedTeam(int id)
        {
            return Company.Team?.Id == id;
        }

        public DisplayHydraulicsProject UpgradeProject => Company.Projects.LastOrDefault();

        public bool CanBeUpgrade()
        {
            // UpgradeProject is the company's last project and exists because this project belongs
            // to that company; the result is true only when this project is not the latest.
            return UpgradeProject.Id != Id;
        }

        public DisplayHydraulicsProject(int id)
        {
            Id = id;
            Obj = App.memory.HydraulicsProjects.First(item => item.Id == id);
        }

    }
}
