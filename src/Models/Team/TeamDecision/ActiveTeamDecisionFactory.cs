/*
 * Maps each ActiveTeamDecisionType to a creator that builds the matching subclass from a
 * parameters object through reflection. RegisteringRelations must run before Create, and until
 * then, or for an unregistered type, Create returns null. Registering the same type twice keeps
 * the first entry.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Models.Team.TeamDecision.ActiveTeamDecision;

namespace Models.Team.TeamDecision
{
    public static class ActiveTeamDecisionFactory
    {
        private static readonly Dictionary<ActiveTeamDecisionType, Func<object, BaseActiveTeamDecision?>> Registry = new ();

        public static BaseActiveTeamDecision? Create(ActiveTeamDecisionType name, object parameters)
        {
            return Registry.TryGetValue(name, out var func) ? func(parameters) : null;
        }
        
        private static void Add<T>(ActiveTeamDecisionType name) where T: BaseActiveTeamDecision
        {
            if (Registry.ContainsKey(name)) return;
            // Activator.CreateInstance picks the constructor that fits the single parameters
            // argument and throws MissingMethodException when none fits, for example when the
            // parameters object is not an IReadOnlyDictionary<string, object>.
            Registry.Add(name, parameters => Activator.CreateInstance(typeof(T), parameters) as T);
        }

        public static void RegisteringRelations()
        {
            Add<DefaultActiveTeamDecision>(ActiveTeamDecisionType.Default);
            Add<SolveDriverConflictActiveTeamDecision>(ActiveTeamDecisionType.SolveDriverConflict);
        }
    }
}
