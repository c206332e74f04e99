/*
 * Records a team's spending in its finance record, one entry per call, with each public method
 * tied to one expense category. Every method first checks that the team's championship is
 * playable. If it is not, the method returns without recording anything. Otherwise it fetches the
 * finance record from DisplayFinance.GetFinance, either for an explicit period or, in the overload
 * without a period, for the team alone, and appends a new FinanceExpenses entry. The entry's
 * TypeId comes from scanning App.memory.FinanceExpensesTypes for the item whose LangCode equals
 * the category's string form, so that type list must be loaded before any call. The value is
 * stored as given, with no check of sign or size.
 */
using System.Linq;
using Helpers.GamedDb.Finances;
using Models.Finance;
using Models.Team;

namespace Helpers {
  public static class FinanceExpensesHelper {
    static Runtime Runtime => App.runtime;

    /// <summary>
    /// Example: AddSalaries(period, team, 500) for a team in a playable championship adds one entry
    /// with the salaries type's Id and Value 500 to the record GetFinance returns for that period.
    /// For a team in a non-playable championship the same call changes nothing.
    /// </summary>
    public static void AddSalaries(Date period, DisplayTeam team, int value) {
      // The guard runs before GetFinance, so no finance record is even fetched for a team outside
      // a playable championship.
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      // A new entry is built on each call, and nothing here looks for an existing entry of the
      // same type, so two calls of 300 leave two entries of 300 rather than one of 600.
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Salaries}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Same as the dated overload, except that GetFinance picks the record from the team alone,
    /// with no period passed.
    /// </summary>
    public static void AddSalaries(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Salaries}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Structure upkeep, recorded the same way as salaries but under the MaintenanceStructures
    /// type.
    /// </summary>
    public static void AddMaintenanceStructures(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.MaintenanceStructures}").Id,
          Value = value
        }
      );
    }

    public static void AddMaintenanceStructures(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(
            item => item.LangCode == $"{FinanceExpensesTypes.MaintenanceStructures}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Construction spending, resolved through the Construction type's LangCode.
    /// </summary>
    public static void AddConstruction(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Construction}").Id,
          Value = value
        }
      );
    }

    public static void AddConstruction(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Construction}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Component purchases, resolved through the PurchasingComponents type's LangCode.
    /// </summary>
    public static void AddPurchasingComponents(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.PurchasingComponents}").Id,
          Value = value
        }
      );
    }

    public static void AddPurchasingComponents(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.PurchasingComponents}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Machine work costs, resolved through the WorkingOnMachine type's LangCode.
    /// </summary>
    public static void AddWorkingOnMachine(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.WorkingOnMachine}").Id,
          Value = value
        }
      );
    }

    public static void AddWorkingOnMachine(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.WorkingOnMachine}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Test track work costs, resolved through the WorkingOnTestTrack type's LangCode.
    /// </summary>
    public static void AddWorkingOnTestTrack(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.WorkingOnTestTrack}").Id,
          Value = value
        }
      );
    }

    public static void AddWorkingOnTestTrack(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.WorkingOnTestTrack}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Records credit as an expense. FinanceRevenueHelper.AddCredit records credit under Revenue
    /// with its own type list, so the direction of a credit movement depends on which helper the
    /// caller uses.
    /// </summary>
    public static void AddCredit(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Credit}").Id,
          Value = value
        }
      );
    }

    public static void AddCredit(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(item => item.LangCode == $"{FinanceExpensesTypes.Credit}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Tyre purchases, resolved through the PurchasingTyre type's LangCode.
    /// </summary>
    public static void AddPurchasingTyre(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(
            item => item.LangCode == $"{FinanceExpensesTypes.PurchasingTyre}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Undated tyre purchase; GetFinance chooses the record from the team alone.
    /// </summary>
    public static void AddPurchasingTyre(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Expenses.Add(
        new FinanceExpenses {
          TypeId = App.memory.FinanceExpensesTypes.First(
            item => item.LangCode == $"{FinanceExpensesTypes.PurchasingTyre}").Id,
          Value = value
        }
      );
    }
  }
}
