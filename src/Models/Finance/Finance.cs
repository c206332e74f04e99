/*
 * Records a team's revenue and expenses for each finance period and exposes them through a display
 * wrapper. GetFinance either returns the team's existing record for the period or appends a new
 * empty one to App.memory.Finances. It then loads that record through the cache lookup by id. The
 * expense and revenue type views load their localized names from the type lists in memory.
 */
using System.Collections.Generic;
using System.Linq;
using Cache;
using Models.Team;

namespace Models.Finance
{
    public class Finance : ICache
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public Date FinancePeriod { get; set; }
        public List<FinanceRevenue> Revenue { get; set; }
        public List<FinanceExpenses> Expenses { get; set; }
    }

    public class DisplayFinance
    {
        public int Id { get; set; }
        public Finance Obj { get; set; }
        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);
        public Date FinancePeriod => Obj.FinancePeriod;
        public List<FinanceRevenue> Revenue => Obj.Revenue;
        public List<FinanceExpenses> Expenses => Obj.Expenses;
        /// <summary>
        /// Balance is the sum of all revenue values minus the sum of all expense values. For
        /// example, revenue 100 and 50 with expenses of 30 give 120. The sum is worked out again on
        /// each read.
        /// </summary>
        public double Balance => Revenue.Sum(item => { return item.Value; }) - Expenses.Sum(item => { return item.Value; });
        public static DisplayFinance GetFinance(Date period, DisplayTeam team)
        {
            // The match is made with == on Date against the team's existing finance views.
            var item = team.Finances.FirstOrDefault(x => { return x.FinancePeriod == period; });
            if (item != null) return item;

            // The new id is the current number of stored finances plus one. With 4 stored records,
            // the new one gets id 5.
            var id = App.memory.Finances.Count + 1;
            App.memory.Finances.Add(new Finance
            {
                Id = id,
                TeamId = team.Id,
                FinancePeriod = period,
                Revenue = new List<FinanceRevenue>(),
                Expenses = new List<FinanceExpenses>()
            });

            // The record is already in App.memory.Finances at this point, so the constructor's
            // cache lookup can resolve the new id.
            return new DisplayFinance(id);
        }

        /// <summary>
        /// Uses the current game date as the period, so each call for a new date creates a new
        /// record.
        /// </summary>
        public static DisplayFinance GetFinance(DisplayTeam team)
        {
            return GetFinance(App.memory.Date, team);
        }

        /// <summary>
        /// The property body runs on every access and passes the "Finances" key and the memory list
        /// to CacheFactory.Add. The returned delegate is what maps an id to a Finance.
        /// </summary>
        private static System.Func<int, Finance> Get => CacheFactory.Add("Finances", App.memory.Finances);

        public DisplayFinance(int id)
        {
            Id = id;
            Obj = Get(id);
        }
    }

    public class FinanceExpenses
    {
        public int TypeId { get; set; }
        public double Value { get; set; }
    }

    public class FinanceExpensesType
    {
        public int Id { get; set; }
        public string LangCode { get; set; }
    }

    public class DisplayFinanceExpensesType
    {
        public int Id { get; set; }
        public FinanceExpensesType Obj { get; set; }
        public string Name => Helpers.LangHelper.GetPhrase("FinancesExpenses", Obj.LangCode);
        public string LangCode => Obj.LangCode;

        public DisplayFinanceExpensesType(int typeId)
        {
            Id = typeId;
            // First throws when no expense type has this id.
            Obj = App.memory.FinanceExpensesTypes.First(item => { return item.Id == Id; });
        }
    }

    public class FinancePeriod : Date
    {
    }

    public class FinanceRevenue
    {
        public int TypeId { get; set; }
        public double Value { get; set; }
    }

    public class FinanceRevenueType
    {
        public int Id { get; set; }
        public string LangCode { get; set; }
    }

    public class DisplayFinanceRevenueType
    {
        public int Id { get; set; }
        public FinanceRevenueType Obj { get; set; }
        public string Name => Helpers.LangHelper.GetPhrase("FinancesRevenue", Obj.LangCode);
        public string LangCode => Obj.LangCode;

        public DisplayFinanceRevenueType(int typeId)
        {
            Id = typeId;
            // First throws when no revenue type has this id.
            Obj = App.memory.FinanceRevenueTypes.First(item => { return item.Id == Id; });
        }
    }
}
