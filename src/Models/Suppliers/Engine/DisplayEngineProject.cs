/*
 * Wraps a stored engine project found by id in the EngineLevels list and derives its level from
 * its four parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Models.Suppliers.Engine
{
    public class DisplayEngineProject
    {
        public int Id { get; set; }
        public EngineProject Obj { get; set; }
        public DisplayEngineCompany Company { get { return new DisplayEngineCompany(Obj.EngineId); } }
        /// <summary>
        /// Each parameter is cast to int and the mean is rounded up: 5, 6, 6 and 8 average 6.25,
        /// which gives 7.
        /// </summary>
        public int Level { get { return Convert.ToInt32(Math.Ceiling(new List<int> {(int)Power, (int)Reliability, (int)Heating, (int)FuelEconomy}.Average())); } }

        public ParameterValue Power { get { return Obj.Power; } set { Obj.Power = value; } }
        public ParameterValue Reliability { get { return Obj.Reliability; } set { Obj.Reliability = value; } }
        public ParameterValue Heating { get { return Obj.Heating; } set { Obj.Heating = value; } }
        public ParameterValue FuelEconomy { get { return Obj.FuelEconomy; } set { Obj.FuelEconomy = value; } }

        public DisplayEngineProject(int id)
        {
            Id = id;
            // First throws InvalidOperationException when no entry has this id.
            Obj = App.memory.EngineLevels.First(item => item.Id == id);
        }
    }
}
