/*
 * Looks up an AffectType by id in App.memory. Name returns the raw LangCode, and an unknown id
 * leaves Obj null.
 */
using System.Linq;

namespace Models.Affects
{
    public class DisplayAffectType
    {
        public int Id { get; set; }
        
        public AffectType Obj { get; set; }

        public string Name => Obj.LangCode;

        public DisplayAffectType(int id)
        {
            Id = id;
            
            Obj = App.memory.AffectTypes.FirstOrDefault(item => item.Id == id);
        }
    }
}
