/*
 * View over one TyreProject that averages all parameter ratings into a Level and checks whether a
 * newer project exists.
 */
using Models.Suppliers.Hydraulics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Tyre
{
    public class DisplayTyreProject
    {
        public int Id { get; set; }
        public TyreProject Obj { get; set; }
        public DisplayTyreCompany Company => new DisplayTyreCompany(Obj.CompanyId);
        public Dictionary<string, TyreParam> Parameters => Obj.Parameters;
        /// <summary>
        /// Every parameter contributes its Performance and WearResistance as ints: ratings 3,4 and
        /// 5,6 average 4.5, giving Level 5. Average throws on an empty Parameters map.
        /// </summary>
        public int Level => Convert.ToInt32(Math.Ceiling(Parameters.Select(item=>item.Value).SelectMany(item=> new List<int>()
                                                                                             { (int)item.Performance, (int)item.WearResistance }).Average()));
        public DisplayTyreProject UpgradeProject => this.Company.Projects.LastOrDefault();
        /// <summary>
        /// True when this project is not the company's last one in list order.
        /// </summary>
        public bool CanBeUpgrade() => UpgradeProject.Id != Id;
        public DisplayTyreProject(int id)
        {
            Id = id;
            // First throws if no tyre project has this id.
            Obj = App.memory.TyreProjects.First(item=>item.Id == id);
        }
    }
}
