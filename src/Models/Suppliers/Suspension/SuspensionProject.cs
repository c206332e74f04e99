/*
 * Stored suspension design belonging to one company, rated by quality and reliability.
 */
using Models.Suppliers.Brakes;

namespace Models.Suppliers.Suspension
{
    public class SuspensionProject
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }

        public int Quality { get; set; }
        public int Reliability { get; set; }
    }
}
