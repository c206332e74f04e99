/*
 * Stored state of one team, marked as ICache, covering identity and history, money, reputation and
 * market standing, point pools held as ParameterValue, policy and preference objects, and the
 * decisions currently in effect. Some members start with default objects while others stay null
 * until assigned, so code reading them must know which is which.
 */
using System;
using System.Collections.Generic;
using Cache;
using Generators.Queue.Actions;
using Models.Building;
using Models.Person.Driver;
using Models.Team.TeamDecision.ActiveTeamDecision;

namespace Models.Team
{
    public class Team : ICache
    {
        public int Id { get; set; }

        /// <summary>
        /// Has no initializer, so it is null until assigned, like CarModelHistories and
        /// HiringDriversInSeason.
        /// </summary>
        public List<TeamHistory> TeamHistories { get; set; }

        public Dictionary<int, CarModelHistory> CarModelHistories { get; set; }

        // уровень команды
        public int TeamLevel { get; set; }

        // кол-во сезонов
        public int NumberSeasons { get; set; }

        /// <summary>
        /// Get-only, so the list can be changed in place but never replaced.
        /// </summary>
        public List<Shareholder> Shareholders { get; } = new List<Shareholder>();

        // бюджет
        public int Finance { get; set; }

        public int Balance { get; set; }

        public int NationId { get; set; }

        // оборудование водителей
        public string DriverUniform { get; set; }

        // частная команда
        public bool IsPrivate { get; set; }

        // репутация
        public Reputation Reputation { get; set; } = new Reputation();

        public ParameterValue NewReputation { get; set; } = new ParameterValue();

        // рыночные возможности
        public Reputation MarketAbility { get; set; } = new Reputation();
        public ParameterValue TrustLvl { get; set; } = new ParameterValue();

        // очки влияния
        public ParameterValue AuthorityPoints { get; set; } = new ParameterValue();

        // очки для проектирования
        public ParameterValue DesignPoints { get; set; } = new ParameterValue();

        // очки для разработки
        public ParameterValue DevelopmentPoints { get; set; } = new ParameterValue();

        // очки для переговоров
        public ParameterValue NegotiationPoints { get; set; } = new ParameterValue();

        // очки для исследовакний
        public ParameterValue ResearchPoints { get; set; } = new ParameterValue();

        // очки для трековый испытаний
        public ParameterValue OnTrackTestingPoints { get; set; } = new ParameterValue();

        // очки для испытаний шин
        public ParameterValue TyresTestingPoints { get; set; } = new ParameterValue();

        // очки для испытаний двигателя
        public ParameterValue EngineTestingPoints { get; set; } = new ParameterValue();

        public Tuple<WindTunnelResearchType, int> WindTunnelCurrentTask { get; set; }

        /// <summary>
        /// Holds subclasses made by ActiveTeamDecisionFactory, and
        /// SolveDriverConflictActiveTeamDecision.Invoke removes entries through DisplayTeam.
        /// </summary>
        public List<BaseActiveTeamDecision> ActiveTeamDecisions { get; set; } = new List<BaseActiveTeamDecision>();

        public TeamPolicy TeamPolicy { get; set; }

        public DriverContractPreferences DriverContractPreferences { get; set; }

        public BuildingPreferences BuildingPreferences { get; set; }

        public PersonnelPolicyPreferences PersonnelPolicyPreferences { get; set; }

        public DevelopmentMachinePreferences DevelopmentMachinePreferences { get; set; }

        // зелёная зона работы двигателя
        public int EngineGreenZone { get; set; } = 20;

        public int Sponsorship { get; set; }

        /// <summary>
        /// Nullable, so "no search type" is a valid state.
        /// </summary>
        public SponsorSearchType? SponsorSearchType { get; set; }

        /// <summary>
        /// Starts with all fields at zero, so the amount left converts to 0 until it is configured.
        /// </summary>
        public PermittedExpenses PermittedExpenses { get; set; } = new();

        /// <summary>
        /// Null until assigned, unlike PermittedExpenses.
        /// </summary>
        public FinancialCrisis FinancialCrisis { get; set; }

        /// <summary>
        /// Maps an integer key to a yes/no flag per DriverRole, and is null until assigned.
        /// </summary>
        public Dictionary<int, Dictionary<DriverRole, bool>> HiringDriversInSeason { get; set; }

        public Team()
        {
            TeamLevel = 0;
            Finance = 0;
            Balance = 0;
        }

        public int TestTrackId { get; set; }
        public int LastRepPos { get; set; }
        public int RepPos { get; set; }
    }
}
