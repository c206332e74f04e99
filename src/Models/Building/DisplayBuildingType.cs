/*
 * Wraps a BuildingType found by id and exposes its fields read-only, except CanBeClosed. It adds a
 * name localized from the BuildingTypes phrase group and the key of the staff role tied to each
 * building kind.
 */
using System.Collections.Generic;
using System.Linq;

namespace Models.Building
{
    public class DisplayBuildingType
    {
        public int Id { get; set; }

        public BuildingType Obj { get; set; }

        public string Name => Helpers.LangHelper.GetPhrase("BuildingTypes", Obj.Name);

        public string LangCode => Obj.Name;

        /// <summary>
        /// ResearchCenter and WindTunnel map to AeroEngineer, and Office maps to Marketing. The six
        /// factory and test-track codes map to ProdEngineer. Any other LangCode throws
        /// ArgumentOutOfRangeException when this is read.
        /// </summary>
        public string MainStaffRole => LangCode switch
        {
            "ResearchCenter" => "AeroEngineer",
            "WindTunnel" => "AeroEngineer",
            "Factory" => "ProdEngineer",
            "BrakesFactory" => "ProdEngineer",
            "SuspensionFactory" => "ProdEngineer",
            "GearboxFactory" => "ProdEngineer",
            "HydraulicsFactory" => "ProdEngineer",
            "TestTrack" => "ProdEngineer",
            "Office" => "Marketing",
            _ => throw new System.ArgumentOutOfRangeException(),
        };

        public bool CanBeClosed
        {
            get => Obj.CanBeClosed;
            set => Obj.CanBeClosed = value;
        }

        public int Position => Obj.Position;

        public IEnumerable<int> Affects => Obj.Affects;

        /// <summary>
        /// This and the next two hand out the stored lists themselves, so changes made through them
        /// alter the BuildingType.
        /// </summary>
        public List<double> Cost => Obj.Cost;

        public List<int> MaxStaffCount => Obj.MaxStaffCount;

        public List<int> Terms => Obj.Terms;

        public int MinLevel => Obj.MinLevel;

        public ConditionType? BonusType => Obj.BonusType;

        public DisplayBuildingType(int id)
        {
            Id = id; 
            
            // FirstOrDefault leaves Obj null for an unknown id, and then every member except Id
            // throws NullReferenceException.
            Obj = App.memory.BuildingTypes.FirstOrDefault(item => item.Id == id);
        }
    }
}
