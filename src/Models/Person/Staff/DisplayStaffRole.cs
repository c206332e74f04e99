/*
 * Wraps a StaffRole found by Id, adding a localized name from the "StaffRoles" phrase group and an
 * icon chosen by the role's LangCode.
 */
using Helpers;
using System.Linq;
using UnityEngine;

namespace Models.Person.Staff
{
    public class DisplayStaffRole
    {
        public int Id { get; set; }

        public StaffRole Obj { get; set; }

        public string LangCode => Obj.LangCode;

        public string Name => LangHelper.GetPhrase("StaffRoles", LangCode);

        /// <summary>
        /// "AeroEngineer" loads iDesigner, "ProdEngineer" loads iEngineers, and any other code
        /// falls back to iCommerce.
        /// </summary>
        public Sprite Icon => Resources.Load<Sprite>($"UI/Images/Icons/def/{LangCode switch { "AeroEngineer" => "iDesigner", "ProdEngineer" => "iEngineers", _ => "iCommerce" }}");

        public DisplayStaffRole(int id)
        {
            Id = id;
            Obj = App.memory.StaffRoles.First(item => item.Id == id);
        }
    }
}
