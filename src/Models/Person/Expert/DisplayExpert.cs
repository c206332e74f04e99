/*
 * Wraps an Expert found by Id in App.memory.Experts and exposes its name.
 */
using System.Linq;

namespace Models.Person.Expert
{
    public class DisplayExpert
    {
        public int Id { get; set; }

        public Expert Obj { get; set; }

        public string Name => Obj.Name;

        public DisplayExpert(int expertId)
        {
            Id = expertId;
            // FirstOrDefault leaves Obj null when no expert matches, and reading Name then throws
            // NullReferenceException.
            Obj = App.memory.Experts.FirstOrDefault(x => x.Id == Id);
        }
    }
}
