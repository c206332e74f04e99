/*
 * A save file's three parts: meta, game memory and saved image resources.
 */
namespace Helpers.Save
{
    public class SaveFile
    {
        public SavingMeta Meta { get; set; }
        public Memory Memory { get; set; }
        public SavingResources Resources { get; set; }
    }
}
