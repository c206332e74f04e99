// Stand-in for the mod.io Unity plug-in (namespace ModIO): the id of a mod.
namespace ModIO
{
    public struct ModId
    {
        public long id;

        public ModId(long id)
        {
            this.id = id;
        }

        public override string ToString() => id.ToString();
    }
}
