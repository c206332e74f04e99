/*
 * Wraps an aero component type looked up by Id in App.memory, adding a localized name from the
 * "AeroComponents" phrase group and an icon sprite loaded from the CarElements icon folder.
 */
using Helpers;
using System.Linq;
using UnityEngine;

namespace Models.AeroComponent
{
    public class DisplayAeroComponentType
    {
        public int Id { get; set; }

        public AeroComponentType Obj { get; set; }
        public string Name { get => LangHelper.GetPhrase("AeroComponents", LangCode); }

        public string LangCode { get => Obj.LangCode; }

        public Sprite Icon { get => Resources.Load<Sprite>("UI/Images/Icons/CarElements/" + Obj.Icon); }

        public DisplayAeroComponentType(int id)
        {
            Id = id;
            // First throws InvalidOperationException when no stored type has this Id, so
            // construction fails fast instead of leaving Obj null.
            Obj = App.memory.AeroComponentTypes.First(item => item.Id == id);
        }
    }
}
