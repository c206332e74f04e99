/*
 * Wraps a ManagerContract found by id in App.memory.ManagerContracts; the lookup throws when the
 * id is absent, and Manager builds a fresh DisplayManager on every read.
 */
using Models.Team;
using System.Linq;
using Models.Manager;

namespace Models.Manager
{
    public class DisplayManagerContract
    {
        public int Id { get; set; }

        public ManagerContract Obj { get; set; }

        public DisplayManager Manager => new DisplayManager(Obj.ManagerId);

        public int YearStart => Obj.YearStart;
        public int YearEnd => Obj.YearEnd;

        public DisplayManagerContract(int id)
        {
            Id = id;
            Obj = App.memory.ManagerContracts.First(item => item.Id == id);
        }
    }
}
