/*
 * Wraps a stored brakes project, derives its level, and reports whether a newer project of the
 * same company exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Brakes
{
    public class DisplayBrakesProject : IDisplaySupplierProject
    {
        public int Id { get; set; }
        public BrakesProject Obj { get; set; }
        public DisplayBrakesCompany Company { get { return new DisplayBrakesCompany(Obj.CompanyId); } }
        /// <summary>
        /// Rounds the mean up, so quality 7 and reliability 8 give 7.5 and therefore level 8.
        /// </summary>
        public int Level { get { return Convert.ToInt32(Math.Ceiling(new List<int>{ Quality, Reliability }.Average())); } }
        public int Quality { get { return Obj.Quality; } set { Obj.Quality = value; } }
        public int Reliability { get { return Obj.Reliability; } set { Obj.Reliability = value; } }

        public bool IsOwnedTeam(int id)
        {
            return Company.Team?.Id == id;
        }

        public DisplayBrakesProject UpgradeProject { get { return Company.Projects.LastOrDefault(); } }

        /// <summary>
        /// True when this is not the company's last project. UpgradeProject cannot be null here,
        /// because the company's projects include this one.
        /// </summary>
        public bool CanBeUpgrade()
        {
            return UpgradeProject.Id != Id;
        }

        public DisplayBrakesProject(int id)
        {
            Id = id;
            Obj = App.memory.BrakesProjects.First(item => item.Id == id);
        }
    }
}
