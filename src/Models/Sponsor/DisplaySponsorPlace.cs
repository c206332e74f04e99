/*
 * Wraps a SponsorPlace found by id in App.memory.SponsorPlaces, exposing its name; the lookup
 * throws when the id is absent.
 */
using System.Linq;

namespace Models.Sponsor
{
    public class DisplaySponsorPlace
    {
        public int Id { get; set; }

        public SponsorPlace Obj { get; set; }
        public string Name => Obj.Name;

        public DisplaySponsorPlace(int id)
        {
            Id = id;
            Obj = App.memory.SponsorPlaces.First(item => item.Id == id);
        }
    }
}
