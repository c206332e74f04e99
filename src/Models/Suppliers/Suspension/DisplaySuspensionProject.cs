/*
 * View over one SuspensionProject that derives an overall Level and tells whether a newer project
 * of the same company exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Suspension
{
    public class DisplaySuspensionProject : IDisplaySupplierProject
    {
        public int Id { get; set; }
        public SuspensionProject Obj { get; set; }
        public DisplaySuspensionCompany Company => new DisplaySuspensionCompany(Obj.CompanyId);
        /// <summary>
        /// Ceiling of the mean of Quality and Reliability: 7 and 8 give 7.5, so Level is 8.
        /// </summary>
        public int Level => Convert.ToInt32(Math.Ceiling(new List<int>() { Quality, Reliability }.Average()));
        public int Quality { get => Obj.Quality; set => Obj.Quality = value; }
        public int Reliability { get => Obj.Reliability; set => Obj.Reliability = value; }
        
        public bool IsOwnedTeam(int id) => Company.Team?.Id == id;
        /// <summary>
        /// The project's own CompanyId puts it in Company.Projects, so this is non-null whenever
        /// the company exists.
        /// </summary>
        public DisplaySuspensionProject UpgradeProject => Company.Projects.LastOrDefault();
        /// <summary>
        /// True when this project is not the company's last one in list order.
        /// </summary>
        public bool CanBeUpgrade() => UpgradeProject.Id != Id;
        public DisplaySuspensionProject(int id)
        {
            Id = id;
            Obj = App.memory.SuspensionProjects.First(item => item.Id == id);
        }
    }
}
