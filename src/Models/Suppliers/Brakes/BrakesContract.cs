/*
 * Stored brakes supply contract; ComponentId holds the supplier company's id, which is how
 * DisplayBrakesContract and DisplayBrakesCompany read it.
 */
namespace Models.Suppliers.Brakes
{
    public class BrakesContract
    {
        public int Id { get; set; }
        public int ComponentId { get; set; }
        public int TeamId { get; set; }
        public int YearStart { get; set; }
        public int YearEnd { get; set; }
        public bool Active { get; set; }
        public int Salary { get; set; }
        public int Sponsorship { get; set; }
        public ContractType Type { get; set; }

        /// <summary>
        /// A public field rather than a property, starting at 12 on each new instance.
        /// </summary>
        public int SpareCount = 12;
    }
}
