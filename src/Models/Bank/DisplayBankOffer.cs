/*
 * Wraps a BankOffer found by id, with an editable Amount, the weekly repayment it would cost, and
 * a language key for its loan kind chosen by term.
 */
using System;
using System.Linq;
using Models.Team;

namespace Models.Bank
{
    public class DisplayBankOffer
    {
        public int Id { get; set; }

        public BankOffer Obj { get; set; }

        public DisplayTeam Team => new DisplayTeam(Obj.TeamId);

        public int Amount
        {
            get => Obj.Amount;
            set => Obj.Amount = value;
        }

        public int Term => Obj.Term;

        public double Rate => Obj.Rate;

        public bool Active => Obj.Active;

        public int WeekPayment
        {
            get
            {
                // This uses the same weekly annuity as DisplayBankContract. A Rate of 0 makes the
                // ratio 0/0 (NaN), and a Term of 0 divides by zero (Infinity); Convert.ToInt32
                // throws OverflowException for either.
                var percent = Obj.Rate / 100 / Date.WeekCount;
                var m = Obj.Term * Date.WeekCount;
                var ratio = (percent * Math.Pow(percent + 1, m)) / (Math.Pow(percent + 1, m) - 1);
                return Convert.ToInt32(Math.Ceiling(Obj.Amount * ratio));
            }
        }
        
        /// <summary>
        /// Maps a term of 1, 2 or 3 to a loan-kind key; any other term throws
        /// ArgumentOutOfRangeException when this is read.
        /// </summary>
        public string LoanType => Term switch
            {
                1 => "LoanFirst",
                2 => "LoanSecond",
                3 => "LoanThird",
                _ => throw new ArgumentOutOfRangeException(),
            };

        public DisplayBankOffer(int id)
        {
            Id = id; 
            
            // First throws InvalidOperationException when no offer has this id.
            Obj = App.memory.BankOffers.First(item => item.Id == id);
        }
    }
}
