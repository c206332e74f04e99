/*
 * Mirrors the expense helper for income. Each public method records one revenue category for a
 * team, in a dated overload that passes the period to DisplayFinance.GetFinance and an undated one
 * that passes only the team. Calls for teams whose championship is not playable return before
 * anything is fetched. The TypeId comes from matching the category's string form against LangCode
 * in App.memory.FinanceRevenueTypes.
 */
using System.Linq;
using Helpers.GamedDb.Finances;
using Models.Finance;
using Models.Team;

namespace Helpers {
  public static class FinanceRevenueHelper {
    static Runtime Runtime => App.runtime;
    
    /// <summary>
    /// Example: AddSponsors(period, team, 1200) appends one revenue entry with the sponsors type's
    /// Id and Value 1200. A second identical call appends a second entry rather than raising the
    /// first.
    /// </summary>
    public static void AddSponsors(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Sponsors}").Id,
          Value = value
        }
      );
    }
    
    public static void AddSponsors(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Sponsors}").Id,
          Value = value
        }
      );
    }

    public static void AddPrize(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Prize}").Id,
          Value = value
        }
      );
    }
    
    public static void AddPrize(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Prize}").Id,
          Value = value
        }
      );
    }

    /// <summary>
    /// Shares its name with the expense helper's AddCredit but writes to Revenue with a type looked
    /// up in FinanceRevenueTypes, so the value counts as income.
    /// </summary>
    public static void AddCredit(Date period, DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;

      var finance = DisplayFinance.GetFinance(period, team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Credit}").Id,
          Value = value
        }
      );      
    }
    
    public static void AddCredit(DisplayTeam team, int value) {
      if (!team.Championship.Playable) return;      
      
      var finance = DisplayFinance.GetFinance(team);
      finance.Revenue.Add(
        new FinanceRevenue {
          TypeId = App.memory.FinanceRevenueTypes.First(item => item.LangCode == $"{FinanceRevenueTypes.Credit}").Id,
          Value = value
        }
      );      
    }
  }
}
