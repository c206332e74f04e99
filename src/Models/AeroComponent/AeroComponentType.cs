/*
 * Describes one aero component kind by id, a language key and an icon.
 */
namespace Models.AeroComponent
{
    public class AeroComponentType
    {
        public int Id { get; set; }
        
        public string LangCode { get; set; }
        
        public string Icon { get; set; }
    }
}
