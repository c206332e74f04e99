/*
 * Pairs a date with an active flag; Team holds one as FinancialCrisis.
 */
using Newtonsoft.Json;

namespace Models.Team
{
    public class FinancialCrisis
    {
        public Date Date { get; set; }

        public bool Active { get; set; }
    }
}
