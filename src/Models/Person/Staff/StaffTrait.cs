/*
 * Staff trait record holding an Id and a name.
 */
using Cache;

namespace Models.Person.Staff
{
    public class StaffTrait
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
