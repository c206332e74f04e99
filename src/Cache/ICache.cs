/*
 * Anything cacheable exposes a read-only integer Id.
 */
namespace Cache
{
    public interface ICache
    {
        int Id { get; }
    }
}
