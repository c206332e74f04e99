/*
 * Stored expert record holding just an Id and a name.
 */
namespace Models.Person.Expert
{
    public class Expert
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
