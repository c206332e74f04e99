/*
 * Wraps a BankContract found by id. Debt and InterestPaid can be updated, and the fixed weekly
 * repayment is computed from amount, rate and term.
 */
using System;
using System.Linq;
using Models.Team;

namespace Models.Bank
{
    public class DisplayBankContract
    {
        public int Id { get; set; }

        public BankContract Obj { get; set; }

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);

        public int Amount => Obj.Amount;

        public int Debt
        {
            get => Obj.Debt;
            set => Obj.Debt = value;
        }

        public int InterestPaid
        {
            get => Obj.InterestPaid;
            set => Obj.InterestPaid = value;
        }
        
        public int Term => Obj.Term;

        public double Rate => Obj.Rate;

        public Date StartDate => Obj.StartDate;

        public int WeekPayment
        {
            get
            {
                // This is the annuity formula, where percent is the weekly rate and m the number
                // of weekly payments. For example, percent 0.001 and m 100 give a ratio of about
                // 0.010513, so an Amount of 100000 yields ceil(1051.29) = 1052.
                var percent = Obj.Rate / 100 / Date.WeekCount;
                var m = Obj.Term * Date.WeekCount;
                var ratio = (percent * Math.Pow(percent + 1, m)) / (Math.Pow(percent + 1, m) - 1);
                // Rounding up keeps each payment at or above the exact annuity amount.
                return Convert.ToInt32(Math.Ceiling(Obj.Amount * ratio));
            }
        }

        public DisplayBankContract(int id)
        {
            Id = id; 
            
            // First throws InvalidOperationException when no contract has this id.
            Obj = App.memory.BankContracts.First(item => item.Id == id);
        }
    }
}
