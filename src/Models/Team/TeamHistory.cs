/*
 * One period of a team under a name, with an optional engine id and the years it spans.
 */
namespace Models.Team
{
    public class TeamHistory
    {
        public string Name { get; set; }

        public int? EngineId { get; set; }

        public int YearStart { get; set; }

        public int YearEnd { get; set; }
    }
}
