/*
 * Stored tyre supplier record holding a name, finance and investigation state, which
 * DisplayTyreCompany reads and writes by Id.
 */
using Cache;
using Helpers;
using Models.Suppliers.Brakes;

namespace Models.Suppliers.Tyre
{
    public class TyreCompany: ISupplier
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Finance { get; set; }

        public InvestigatedType InvestigatedType { get; set; }

        /// <summary>
        /// Stays null until DisplayTyreCompany first reads it and fills in the game date.
        /// </summary>
        public Date LastInvestigatedDate { get; set; }
    }
}
