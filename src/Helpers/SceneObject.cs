/*
 * Holds an id, name, untyped parameter, active tab and subtab, and a history flag that is true by
 * default.
 */
namespace Helpers
{
    public class SceneObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public object Parameter { get; set; }
        public object ActiveTab { get; set; }
        public object ActiveSubTab { get; set; }
        public bool AddToHistory { get; set; } = true;
    }
}
