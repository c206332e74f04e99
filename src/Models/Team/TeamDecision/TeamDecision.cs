/*
 * Definition of a decision a team can take: its costs per condition type, whether it is Temporary,
 * and the Duration and Reload pairs of kind and count that BaseActiveTeamDecision turns into
 * dates. ActiveTeamDecisionType selects the subclass the factory builds.
 */
using System.Collections.Generic;

namespace Models.Team.TeamDecision
{
    public class TeamDecision
    {
        public int Id { get; set; }

        public string LangCode { get; set; }

        public Dictionary<ConditionType, double> Costs { get; set; }

        public TeamDecisionType Type { get; set; }

        public KeyValuePair<TeamDecisionDurationType, int> Duration { get; set; }

        public KeyValuePair<TeamDecisionDurationType, int> Reload { get; set; }

        public Dictionary<string, System.Tuple<TeamDecisionBonusType, int>> Bonuses { get; set; }

        public ActiveTeamDecisionType ActiveTeamDecisionType { get; set; }
    }
}
