/*
 * Stored record for a hydraulics supplier: its id, owning team id, name, reputation, finance and
 * investigation state, exposed through ISupplier.
 */
using Models.Suppliers.Brakes;

namespace Models.Suppliers.Hydraulics
{
    public class HydraulicsCompany : ISupplier
    {
        public int Id { get; set; }
        public int TeamId { get; set; }
        public string Name { get; set; }
        public int Reputation { get; set; }
        public int Finance { get; set; }
        public InvestigatedType InvestigatedType { get; set; }
        public Date LastInvestigatedDate { get; set; }
    }
}
