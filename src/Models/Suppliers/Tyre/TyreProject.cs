/*
 * Stored tyre design for one company, with ratings held per parameter name.
 */
using System.Collections.Generic;

namespace Models.Suppliers.Tyre
{
    public class TyreProject
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }

        public Dictionary<string,TyreParam> Parameters { get; set; }
    }
}
