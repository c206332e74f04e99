/*
 * Requires every team in memory, playable or not, to appear exactly once in the
 * team-to-championship links, and reports teams with no link and teams with several. The result
 * for several links lists the linked championships by name in its message.
 */
using System;
using System.Collections.Generic;
using ExtUI;
using System.Linq;
using Helpers;
using Models.Team;
using Models.Weekend;

namespace MemoryValidations.MemoryValidators;

public class TeamChampionshipValidatorResult : IBaseValidatorResult
{
    public int TeamId { get; set; }
    public string Message()
    {
        return LangHelper.GetPhrase("TeamValidator", "TeamChampionshipValidatorResult")
            .Format(new Dictionary<string, object>()
            {
                {"TeamName", new DisplayTeam(TeamId).Name }
            });
    }
}

public class TeamMultipleChampionshipValidatorResult : IBaseValidatorResult
{
    public int TeamId { get; set; }
    public List<int> ChampionshipsIds { get; set; }
    /// <summary>
    /// Championship names are joined with commas in the order the ids were stored.
    /// </summary>
    public string Message()
    {
        return LangHelper.GetPhrase("TeamValidator", "TeamMultipleChampionshipValidatorResult")
            .Format(new Dictionary<string, object>()
            {
                {"TeamName", new DisplayTeam(TeamId).Name },
                {"ChampionshipList", string.Join(", ", ChampionshipsIds.Select(item => new DisplayChampionship(item).Name))}
            });
    }
}
public class TeamValidator : BaseValidator
{
    public override List<IBaseValidatorResult> Validate()
    {
        var teamsList = App.memory.AllTeams
            .Select(item => new DisplayTeam(item.Id))
            .ToList();

        var invalidResults = new List<IBaseValidatorResult>();
        foreach (var team in teamsList)
        {
            // The whole link list is scanned once per team, so the cost grows with the number of
            // teams times the number of links.
            var teamChampionships = 
                App.memory.TeamChampionships.Where(
                    item => item.TeamId == team.Id).ToList();
        
            // A single link is the valid case and adds nothing; more than one records every linked
            // championship id.
            if (teamChampionships.Count > 1)
            {
                invalidResults.Add(
                    new TeamMultipleChampionshipValidatorResult()
                    {
                        TeamId = team.Id,
                        ChampionshipsIds = teamChampionships.Select(item => item.ChampId).ToList()
                    });
            }
            else if (teamChampionships.Count < 1)
            {
                // With no link at all, the result only names the team.
                invalidResults.Add(new TeamChampionshipValidatorResult(){TeamId = team.Id});
            }
        }

        return invalidResults;
    }
}
