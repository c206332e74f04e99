/*
 * Staff role definition: an Id plus a LangCode used for localization and icons.
 */
using Cache;

namespace Models.Person.Staff
{
    public class StaffRole
    {
        public int Id { get; set; }

        public string LangCode { get; set; }
    }
}
