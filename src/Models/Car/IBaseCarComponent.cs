/*
 * A car component exposing a read-only integer Condition.
 */
namespace Models.Car
{
    public interface IBaseCarComponent
    {
        int Condition { get; }
    }
}
