/*
 * Finance categories for expenses and for revenue, both with a Credit entry.
 */
namespace Helpers.GamedDb.Finances
{
    public enum FinanceExpensesTypes { Salaries, MaintenanceStructures, Construction, PurchasingComponents, WorkingOnMachine, WorkingOnTestTrack, Credit, PurchasingTyre }

    public enum FinanceRevenueTypes { Sponsors, Prize, Credit }
}
