/*
 * Stored brakes design of a company, rated by quality and reliability.
 */
namespace Models.Suppliers.Brakes
{
    public class BrakesProject 
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int Quality { get; set; }
        public int Reliability { get; set; }
    }
}
