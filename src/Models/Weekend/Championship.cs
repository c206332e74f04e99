/*
 * Stored championship configuration holding flags for interface display, playability, simulation
 * and news. It also holds limits such as drivers on track per team and maximum age, and a
 * string-keyed table of driver reputation growth values.
 */
using System.Collections.Generic;

namespace Models.Weekend
{
    public class Championship
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public double Reputation { get; set; }

        public bool InInterface { get; set; }

        public bool Playable { get; set; }

        public bool Simulated { get; set; }

        public int DriversOnTrackPerTeam { get; set; }

        public int MaxAge { get; set; }

        public bool CanBeShowTeamNews { get; set; }
        public bool CanBeShowDriverNews { get; set; }

        public int BasicNumberStages { get; set; }

        public Dictionary<string, double> GrowthReputationDrivers { get; set; }
    }
}
