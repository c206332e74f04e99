/*
 * Stored contract between a tyre company (TyreId) and a team (TeamId); Active and the year span
 * decide whether DisplayTyreCompany.Contracts lists it.
 */
#nullable enable
using Cache;

namespace Models.Suppliers.Tyre
{
    public class TyreContract
    {
        public int Id { get; set; }

        public int TyreId { get; set; }

        public int TeamId { get; set; }

        public ContractType Type { get; set; }

        public int YearStart { get; set; }

        public int YearEnd { get; set; }

        public bool Active { get; set; }

        public int Cost { get; set; }
    }
}
