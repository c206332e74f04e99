/*
 * Base for a decision a team has taken, tied to a TeamDecision definition by DecisionId and timed
 * from StartDate. Subclasses are built either empty or from a parameter dictionary that supplies
 * TeamId and DecisionId and stamps StartDate with the current game date, and each subclass
 * supplies Invoke. Progress and Status compare today with EndDate and ReloadDate, which are
 * computed again on each call from the definition's Duration and Reload: a number of weeks, a
 * number of upcoming races in the team's championship, or the season date. Every method looks the
 * definition up again and gives a None value or the current date when it is missing.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Models.Person.Driver;
using Models.RaceEvent;

namespace Models.Team.TeamDecision.ActiveTeamDecision
{
    public abstract class BaseActiveTeamDecision
    {
        public int TeamId { get; set; }

        public int DecisionId { get; set; }

        public Date StartDate { get; set; }

        protected BaseActiveTeamDecision() { }

        protected BaseActiveTeamDecision(IReadOnlyDictionary<string, object> parameters)
        {
            // A missing key throws KeyNotFoundException, while boxed numbers and numeric strings
            // both convert.
            TeamId = System.Convert.ToInt32(parameters["TeamId"]);
            DecisionId = System.Convert.ToInt32(parameters["DecisionId"]);

            StartDate = App.memory.Date;
        }

        public abstract void Invoke();

        public TeamDecisionProgressType Progress()
        {
            var item = App.memory.TeamDecisions.FirstOrDefault(item => item.Id == DecisionId);

            if (item == null) return TeamDecisionProgressType.None;

            var date = App.memory.Date;
            var endDate = EndDate();
            var reloadDate = ReloadDate();

            // && binds before ||, so a Temporary decision is always Active, and any other decision
            // is Active only once its end has passed and its reload date has come. For example,
            // with the end in week 10 and the reload in week 12, week 11 gives Reload, week 12
            // gives Active and week 9 gives TemporaryActive.
            if (item.Type == TeamDecisionType.Temporary || endDate < date && reloadDate <= date)
                return TeamDecisionProgressType.Active;

            return endDate < date ? TeamDecisionProgressType.Reload : TeamDecisionProgressType.TemporaryActive;
        }

        public TeamDecisionStatusType Status()
        {
            var item = App.memory.TeamDecisions.FirstOrDefault(item => item.Id == DecisionId);

            if (item == null) return TeamDecisionStatusType.None;

            var date = App.memory.Date;
            var endDate = EndDate();

            // Active only for a decision that is not Temporary and whose end has not yet passed.
            if (item.Type == TeamDecisionType.Temporary || endDate < date) return TeamDecisionStatusType.None;

            return TeamDecisionStatusType.Active;
        }

        private Date EndDate()
        {
            var date = App.memory.Date;
            var item = App.memory.TeamDecisions.FirstOrDefault(item => item.Id == DecisionId);

            if (item == null) return date;

            var team = new DisplayTeam(TeamId, null);

            // Counts Race events dated on or after StartDate, in the order of the championship's
            // Events.
            var racesQuery = team.Championship.Events.Where(item => item.Type == Models.Weekend.RaceEventType.Race && item.Date >= StartDate);
            var takeRaces = item.Duration.Value;
            // Takes the date of the Nth such race, or the last one if fewer exist. For example,
            // Duration (Race, 3) with races in weeks 5, 7, 9 and 11 and a start in week 4 gives
            // week 9.
            var race = racesQuery.Take(takeRaces).LastOrDefault();

            // Any other duration kind, or no race found, ends at the current date.
            return item.Duration.Key switch
            {
                TeamDecisionDurationType.Week => StartDate.AddWeeks(item.Duration.Value),
                TeamDecisionDurationType.Race => race?.Date ?? date,
                _ => date
            };
        }

        public Date ReloadDate()
        {
            var date = App.memory.Date;
            var item = App.memory.TeamDecisions.FirstOrDefault(item => item.Id == DecisionId);

            if (item == null) return date;

            // seasonStartDate is week Date.WeekCount of the current year.
            var seasonStartDate = new Date { Week = Date.WeekCount, Year = date.Year };

            if (item.Type == TeamDecisionType.Temporary) return seasonStartDate;

            // A Week reload adds Reload.Value weeks to a freshly computed EndDate, Season uses
            // seasonStartDate, and any other kind gives the current date.
            return item.Reload.Key switch
            {
                TeamDecisionDurationType.Week => EndDate().AddWeeks(item.Reload.Value),
                TeamDecisionDurationType.Season => seasonStartDate,
                _ => date
            };
        }
    }
}
