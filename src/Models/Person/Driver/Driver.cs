/*
 * Holds the stored driver records: the Driver profile that DisplayDriver reads and partly fills
 * in, per-season results in DriverStat, and external statistics in ExternalDriverStat. None of
 * them carries logic; other code finds them by DriverId or, for Driver, by Id through the ICache
 * lookup.
 */
using System;
using System.Collections.Generic;
using Cache;
using Helpers;
using Models.Person.Driver.DriverTalent;

namespace Models.Person.Driver
{
    public class Driver : ICache
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int NationId { get; set; }
        public Gender Gender { get; set; }
        public DateTime Birthday { get; set; }
        public Motivated Motivation { get; set; }
        public string HelmetColor { get; set; }
        public Reputation MarketAbility { get; set; } = new Reputation();
        public Reputation Reputation { get; set; } = new Reputation();
        /// <summary>
        /// Zero marks a value not yet computed; DisplayDriver.FanBase fills it from the skills on
        /// first read.
        /// </summary>
        public int FanBase { get; set; }
        public int RaceID { get; set; }
        public List<int> Apologies { get; set; } = new List<int>();
        /// <summary>
        /// Face feature values, exposed as DisplayDriver.FaceId and passed to the avatar generator.
        /// </summary>
        public Dictionary<string, int> SetFaceID { get; set; }
        public bool DriverFromXML { get; set; }
        /// <summary>
        /// DisplayDriver rebuilds these through BaseDriverTalent.CreateActions on each read.
        /// </summary>
        public Dictionary<Type, BaseDriverTalent> DriverTalentActions { get; set; } = new Dictionary<Type, BaseDriverTalent>();
        public CareerPreferences CareerPreferences { get; set; }
        public ContractPreferences ContractPreferences { get; set; }
        public bool PayingDriver { get; set; }
        public Date MakeDecision { get; set; }
        public Dictionary<int, DriverRole> DesiredRole { get; set; } = new Dictionary<int, DriverRole>();
        /// <summary>
        /// Null until DisplayDriver first rolls the reserve ranks; once set, that list is returned
        /// unchanged.
        /// </summary>
        public List<string> RankOfTeamsWhereMaybeReserveDriver { get; set; }
    }

    public class DriverStat
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        public int TeamId { get; set; }
        public int Year { get; set; }
        public int ChampionshipId { get; set; }
        public int Races { get; set; }
        public int Poles { get; set; }
        public int Wins { get; set; }
        public int Podiums { get; set; }
        public int Points { get; set; }
        public int Position { get; set; }
        public int BestLaps { get; set; }
    }
    
    public class ExternalDriverStat
    {
        public int Id { get; set; }
        public int DriverId { get; set; }
        /// <summary>
        /// Every figure here, the year included, is kept as a string, unlike the integer fields of
        /// DriverStat.
        /// </summary>
        public string Year { get; set; }
        public string Team { get; set; }
        public string Championship { get; set; }
        public string FreePracticeAppearances { get; set; }
        public string RaceEntries { get; set; }
        public string RaceStarts { get; set; }
        public string Wins { get; set; }
        public string Podiums { get; set; }
        public string PolePositions { get; set; }
        public string FastestLaps { get; set; }
        public string FrontRowStarts { get; set; }
        public string DidNotFinish { get; set; }
        public string ReachedQ3 { get; set; }
        public string BestStart { get; set; }
        public string BestResult { get; set; }
        public string PointsFinishes { get; set; }
        public string Points { get; set; }
        public string WorldChampionship { get; set; }
    }
}
