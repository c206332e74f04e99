/*
 * Stored hydraulics project: owning company id plus quality and reliability stats.
 */
namespace Models.Suppliers.Hydraulics
{
    public class HydraulicsProject
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int Quality { get; set; }
        public int Reliability { get; set; }
    }
}
