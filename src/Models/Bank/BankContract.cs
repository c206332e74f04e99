/*
 * Records a loan a team has taken: the principal, the outstanding debt, interest paid so far, the
 * term, the rate in percent and the start date.
 */
namespace Models.Bank
{
    public class BankContract
    {
        public int Id { get; set; }
        
        public int TeamId { get; set; }
        
        public int Amount { get; set; }
        
        public int Debt { get; set; }

        public int InterestPaid { get; set; }

        public int Term { get; set; }

        public double Rate { get; set; }
        
        public Date StartDate { get; set; }
    }
}
