/*
 * Decision with no action of its own, since Invoke does nothing and only the base timing applies;
 * both constructors match the base ones so the factory can build it.
 */
#nullable enable
using System.Collections.Generic;

namespace Models.Team.TeamDecision.ActiveTeamDecision
{
    public class DefaultActiveTeamDecision : BaseActiveTeamDecision
    {
        public DefaultActiveTeamDecision() { }
        public DefaultActiveTeamDecision(IReadOnlyDictionary<string, object> parameters): base(parameters) { }

        public override void Invoke() { }
    }
}
