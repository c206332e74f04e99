/*
 * Stored record for a suspension supplier; a TeamId of zero or below is read as having no owning
 * team.
 */
namespace Models.Suppliers.Suspension
{
    public class SuspensionCompany : ISupplier
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public string Name { get; set; }
        public int Reputation { get; set; }
        public int Finance { get; set; }

        public Suppliers.Brakes.InvestigatedType InvestigatedType { get; set; }
        public Date LastInvestigatedDate { get; set; }
    }
}
