/*
 * Decision that clears a driver's opinion of a manager. Invoke finds the DriverOpinion for
 * DriverId and ManagerId, sets its type to None, then removes from the team's active decisions
 * every decision of this kind for the same driver, whatever its ManagerId and including this one.
 * With no matching opinion it returns early and changes nothing.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;

namespace Models.Team.TeamDecision.ActiveTeamDecision
{
    public class SolveDriverConflictActiveTeamDecision : BaseActiveTeamDecision
    {
        public int DriverId { get; set; }

        public int ManagerId { get; set; }
        
        public SolveDriverConflictActiveTeamDecision() { }

        public SolveDriverConflictActiveTeamDecision(IReadOnlyDictionary<string, object> parameters): base(parameters)
        {
            // On top of the keys the base constructor reads, the parameters must also hold
            // DriverId and ManagerId.
            DriverId = System.Convert.ToInt32(parameters["DriverId"]);
            ManagerId = System.Convert.ToInt32(parameters["ManagerId"]);
        }

        public override void Invoke()
        {
            var driverOpinion = App.memory.DriverOpinions.FirstOrDefault(item => item.DriverId == DriverId && item.ManagerId == ManagerId );
            
            if (driverOpinion == null) return;
            
            driverOpinion.OpinionType = OpinionType.None;
            var team = new DisplayTeam(TeamId, null);
            
            team.ActiveTeamDecisions.RemoveAll(item =>
            {
                return item is SolveDriverConflictActiveTeamDecision decision && decision.DriverId == DriverId;
            });
        }
    }
}
