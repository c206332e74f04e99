/*
 * Describes a loan offered to a team: amount, term, rate in percent and an Active flag.
 */
namespace Models.Bank
{
    public class BankOffer
    {
        public int Id { get; set; }
        
        public int TeamId { get; set; }
        
        public int Amount { get; set; }
        
        public int Term { get; set; }
        
        public double Rate { get; set; }

        public bool Active { get; set; }
    }
}
