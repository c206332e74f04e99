/*
 * A memory validator's result, which reports itself as a message.
 */
namespace MemoryValidations.MemoryValidators
{
    public interface IBaseValidatorResult
    {
        string Message();
    }
}
