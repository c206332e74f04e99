/*
 * A displayed supplier contract: its id, the counterparty's id and name, and its start and end
 * years; brakes order and research enums follow.
 */
namespace Models.Suppliers
{
    public interface IDisplayComponentContract
    {
        int Id { get; }
        int CounterpartyId { get; }
        string CounterpartyName { get; }
        int YearStart { get; }
        int YearEnd { get; }
    }
}

namespace Models.Suppliers.Brakes
{
    public enum OrderTypes { Repair, Upgrade }

    public enum InvestigatedType { }
}
