/*
 * Ranks game entities into named reputation tiers and provides small numeric helpers for range
 * mapping, temperature display, random preset values and year-to-week interval maps. Each
 * ReputationCompare list method turns teams, drivers, staff, engine or tyre companies into objects
 * that pair an Id with a DisplayReputation. Each DisplayReputation wraps a single score dated at
 * the current game date. Processed then sorts those objects by score, highest first, and hands out
 * tier labels from a ConditionValues quota table. The single-id getters build the whole table and
 * look one id up in it. All state is read from App.memory and App.Settings at call time.
 */
using UnityEngine;
using System;
using System.Linq;
using ExtUI;
using Models;
using Models.Person.Driver;
using Models.Person.Staff;
using Models.RaceEvent;
using Models.Suppliers.Engine;
using Models.Suppliers.Tyre;
using Models.Team;
using Models.Weekend;

namespace Helpers
{
    public static class NumHelper
    {
        public static Runtime Runtime => App.runtime;
        /// <summary>
        /// The shared generator held by the runtime, so draws made here advance the same sequence
        /// as other users of Runtime.Rnd.
        /// </summary>
        public static System.Random Random => Runtime.Rnd;

        /// <summary>
        /// Linear mapping of value from the from interval onto the to interval. For example, 5
        /// mapped from (0, 10) to (100, 200) gives 0.5 * 100 + 100 = 150. Values outside from are
        /// extrapolated, not clamped. When from.First equals from.Second, the double division
        /// yields Infinity or NaN rather than throwing.
        /// </summary>
        public static double TransformRange(this double value, Pair<double, double> from, Pair<double, double> to)
        {
            return (value - from.First) / (from.Second - from.First) * (to.Second - to.First) + to.First;
        }

        /// <summary>
        /// Int overload that widens the value to double and delegates to the extension above.
        /// </summary>
        public static double TransformRange(int value, Pair<double, double> from, Pair<double, double> to)
        {
            return Convert.ToDouble(value).TransformRange(from, to);
        }

        /// <summary>
        /// Treats the input as Celsius and converts it only when the setting is Fahrenheit. For
        /// example, 25 becomes 77, and 21 gives 69.8, which Convert.ToInt32 rounds to 70. An
        /// unrecognised temperature type throws ArgumentOutOfRangeException.
        /// </summary>
        public static int ToDegreesTemperature(this int value)
        {
            return App.Settings.TemperatureSetting.CurrentTemperature switch
            {
                GameSettings.UnitsSettings.TemperatureSetting.TemperatureType.Celsius => value,
                GameSettings.UnitsSettings.TemperatureSetting.TemperatureType.Fahrenheit => Convert.ToInt32(
                    value * 1.8 + 32),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Appends the text of the temperature setting to the number without converting it, so the
        /// value should already be in display units, for instance from ToDegreesTemperature.
        /// </summary>
        public static string ToTempWithSymbal(this int value)
        {
            var symbol = App.Settings.TemperatureSetting.ToString();
            return $"{value.ToString()} {symbol}";
        }

        /// <summary>
        /// Rerolls every RandomPresetValues member, adding missing keys first. Each stored value
        /// lands in 1..100 inclusive because the upper bound of Random.Next is exclusive.
        /// </summary>
        public static void GenerateRandomValues()
        {
            foreach (var value in Enum.GetValues(typeof(RandomPresetValues)).Cast<RandomPresetValues>())
            {
                if (!App.memory.RandomPresetValues.ContainsKey(value))
                {
                    App.memory.RandomPresetValues.Add(value, 0);
                }

                App.memory.RandomPresetValues[value] = Random.Next(1, 101);
            }
        }

        /// <summary>
        /// Maps each year from from to to, inclusive, to one interval spanning the whole year,
        /// weeks 1 to Date.WeekCount. When from is greater than to, the result is empty.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>
            YearsForeach(int from, int to)
        {
            var map = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>();
            for (int year = from; year <= to; year++)
            {
                map.Add(year, new System.Collections.Generic.List<WeekInterval>()
                {
                    new WeekInterval()
                    {
                        StartWeek = 1,
                        EndWeek = Date.WeekCount
                    }
                });
            }

            return map;
        }

        /// <summary>
        /// Same year range as above, but each year holds a one-week interval at the given week.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>
            YearsForeach(int from, int to, int week)
        {
            var map = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>();
            for (int year = from; year <= to; year++)
            {
                map.Add(year, new System.Collections.Generic.List<WeekInterval>()
                {
                    new WeekInterval
                    {
                        StartWeek = week,
                        EndWeek = week
                    }
                });
            }

            return map;
        }

        /// <summary>
        /// Same year range, but each interval runs from week 1 to weekLimit. weekLimit is not
        /// checked against Date.WeekCount.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>
            YearsForeachLimit(int from, int to, int weekLimit)
        {
            var map = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WeekInterval>>();
            for (int year = from; year <= to; year++)
            {
                map.Add(year, new System.Collections.Generic.List<WeekInterval>()
                {
                    new WeekInterval
                    {
                        StartWeek = 1,
                        EndWeek = weekLimit
                    }
                });
            }

            return map;
        }
    }

    /// <summary>
    /// Tier lookups over the entity lists in App.memory. Every call recomputes the full ranking, so
    /// repeated single-id calls each redo the whole sort.
    /// </summary>
    public class ReputationCompare
    {
        /// <summary>
        /// get team reputation
        /// </summary>
        /// <param name="id">id команды</param>
        public string GetTeamReputation(int id, int? year = null)
        {
            // The team is resolved for the given year, or the current one, only to find its
            // championship. Ranking is then relative to that championship's teams.
            var team = new DisplayTeam(id, year ?? App.memory.Date.Year);
            var reputations = GetTeamReputations(team.Championship);
            if (reputations.ContainsKey(id))
            {
                return reputations[id];
            }

            // A team missing from its own championship table is signalled with
            // ArgumentNullException rather than a null result.
            throw new ArgumentNullException();
        }

        /// <summary>
        /// get team championship reputation
        /// </summary>
        /// <param name="id">id команды</param>
        public string GetTeamChampionshipReputation(int id)
        {
            // No year is passed here, so the championship comes from the single-argument
            // DisplayTeam constructor. Ranking uses team order rather than stored reputation.
            var reputations = GetTeamChampionshipReputations(new DisplayTeam(id).Championship);
            if (reputations.ContainsKey(id))
            {
                return reputations[id];
            }

            throw new ArgumentNullException();
        }

        /// <summary>
        /// get team market ability
        /// </summary>
        /// <param name="id">id команды</param>
        public string GetTeamMarketAbility(int id, int? year = null)
        {
            // TeamMarketAbilities has one tier, so every team in App.memory.Teams is labelled
            // "Average". An id that is absent still throws.
            var reputations = GetTeamMarketAbilities(year ?? App.memory.Date.Year);
            if (reputations.ContainsKey(id))
            {
                return reputations[id];
            }

            throw new ArgumentNullException();
        }

        /// <summary>
        /// get driver reputation
        /// </summary>
        /// <param name="id">id пилота</param>
        public string GetDriverReputation(int id, int? year = null)
        {
            // Drivers whose contract is marked retired are filtered out of the table. For them,
            // and for unknown ids, this returns null instead of throwing.
            var reputations = GetDriverReputations(year ?? App.memory.Date.Year);
            if (!reputations.ContainsKey(id))
            {
                return null;
            }

            return reputations[id];
        }

        /// <summary>
        /// get driver market ability
        /// </summary>
        /// <param name="id">id пилота</param>
        public string GetDriverMarketAbility(int id, int? year = null)
        {
            // Single "Normal" tier, so any non-retired driver gets "Normal". Others get null.
            var reputations = GetDriverMarketAbilities(year ?? App.memory.Date.Year);
            if (!reputations.ContainsKey(id))
            {
                return null;
            }

            return reputations[id];
        }

        /// <summary>
        /// get team car quality
        /// </summary>
        /// <param name="id">id команды</param>
        public string GetTeamCarQuality(int id, int? year = null)
        {
            // The quality is the best car's averaged component level, ranked against all teams for
            // that year.
            var reputations = GetTeamCarQualities(year ?? App.memory.Date.Year);
            if (reputations.ContainsKey(id))
            {
                return reputations[id];
            }

            throw new ArgumentNullException();
        }

        /// <summary>
        /// get engine rank
        /// </summary>
        /// <param name="id">the id of engine</param>
        public string GetEngineRank(int id)
        {
            var reputations = GetEngineRanks();
            if (reputations.ContainsKey(id))
            {
                return reputations[id];
            }

            throw new ArgumentNullException();
        }

        /// <summary>
        /// get staff reputation
        /// </summary>
        /// <param name="id">staff id</param>
        public string GetStaffReputation(int id)
        {
            // Staff are ranked only against others with the same role id. Retired staff are not
            // ranked and come back as null.
            var staff = new DisplayStaff(id);
            var reputations = GetStaffReputations(staff.StaffRole.Id);
            if (!reputations.ContainsKey(id))
            {
                return null;
            }

            return reputations[id];
        }

        /// <summary>
        /// проверка соответствия репутации команды и репутации пилота
        /// </summary>
        /// <param name="teamReputation">репутация команды</param>
        /// <param name="driverReputation">репутация пилота</param>
        public bool ComplianceWithReputation(string teamReputation, string driverReputation)
        {
            // Data maps a driver tier to the team tiers it is compatible with. A null driver tier
            // gives false. A driver tier missing from Data makes the dictionary indexer throw
            // KeyNotFoundException.
            return driverReputation != null && Data[driverReputation].Contains(teamReputation);
        }

        /// <summary>
        /// get driver race reputations
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetDriverRaceReputations(DisplayRaceEvent raceEvent,
            ResultType raceType = ResultType.Race)
        {
            // Scores each result of the requested type by its finishing Place. Processed then
            // ranks by that number in descending order, so larger place values are handed the
            // first tiers.
            return Processed(raceEvent.Results
                .Where(item => item.ResultType == raceType)
                .Select(item => new
                {
                    item.Driver.Id,
                    Reputation = new DisplayReputation(new Reputation
                    {
                        Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {{App.memory.Date, item.Place}}
                    }, item.RaceEvent.Date.Year, 5)
                }), App.memory.Conditions["Reputation"]["DriverRaceReputations"], "Reputation");
        }

        /// <summary>
        /// get team reputations
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetTeamReputations(DisplayChampionship championship)
        {
            // Uses each team's stored Reputation as the score, ranked only within the given
            // championship.
            return Processed(championship.ChampionshipTeams
                .Select(item => new
                {
                    item.Team.Id,
                    Reputation = new DisplayReputation(new Reputation
                    {
                        Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {{App.memory.Date, item.Team.Reputation}}
                    }, championship.Year, 5)
                }), App.memory.Conditions["Reputation"]["TeamReputations"], "Reputation");
        }

        /// <summary>
        /// get team championship reputations
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetTeamChampionshipReputations(
            DisplayChampionship championship)
        {
            // The score is teamCount minus index in the Order() sequence. With 10 teams, the first
            // gets 10 and the last gets 1, so earlier positions receive the first tiers.
            var teams = championship.ChampionshipTeams.Order();
            var teamCount = teams.Count;
            return Processed(teams
                .Select((item, index) => new
                {
                    item.Team.Id,
                    Reputation = new DisplayReputation(new Reputation
                    {
                        Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {{App.memory.Date, teamCount - index}}
                    }, championship.Year, 5)
                }), App.memory.Conditions["Reputation"]["TeamChampionshipReputations"], "Reputation");
        }

        /// <summary>
        /// get staff reputation
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> GetStaffReputations(int role)
        {
            // Only staff of the given role whose contract is not flagged retired take part. Staff
            // without a contract are kept, because the null-conditional compares null with true.
            var staffs = App.memory.Staffs
                .Where(item => item.RoleId == role)
                .Select(item => new DisplayStaff(item.Id))
                .Where(item => item.StaffContract?.IsRetire != true)
                .ToList();
            // Ascending sort by reputation, then summed skill values, then age. The list index
            // becomes the score, so the last entry, with the highest reputation, gets the largest
            // index and is ranked first by Processed. On equal reputation and skills, the older
            // person sorts later.
            staffs.Sort((one, two) =>
            {
                if (one.Reputation != two.Reputation)
                {
                    return one.Reputation - two.Reputation;
                }

                var oneSkills = one.StaffSkills.Sum(item => (int) item.Value.Value);
                var twoSkills = two.StaffSkills.Sum(item => (int) item.Value.Value);
                if (oneSkills != twoSkills)
                {
                    return oneSkills - twoSkills;
                }

                return one.Age - two.Age;
            });
            // The score is the position from the sort above, for example 0 for the weakest of five
            // and 4 for the strongest. Raw reputation numbers therefore only matter through
            // ordering.
            return Processed(staffs.Select((item, index) => new
            {
                item.Id,
                Reputation = new DisplayReputation(new Reputation
                {
                    Changes = new System.Collections.Generic.Dictionary<Date, double>()
                        {{App.memory.Date, index}}
                }, App.memory.Date.Year, 5)
            }), App.memory.Conditions["Reputation"]["StaffReputations"], "Reputation");
        }

        /// <summary>
        /// get staff ranks
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetStaffRanks()
        {
            return Processed(App.memory.Staffs.Select(item =>
                {
                    // Every staff member, whatever their role or contract, is scored here.
                    // StaffSkills must contain both "Level" and "Leadership" keys or the indexer
                    // throws.
                    var staff = new DisplayStaff(item.Id);
                    var skills = staff.StaffSkills;
                    return new
                    {
                        staff.Id,
                        Reputation = new DisplayReputation(new Reputation
                        {
                            Changes = new System.Collections.Generic.Dictionary<Date, double>()
                                {{App.memory.Date, (int) skills["Level"].Value * 2 + (int) skills["Leadership"].Value}}
                        }, App.memory.Date.Year, 5)
                    };
                }
            ), App.memory.Conditions["Reputation"]["StaffRanks"], "Reputation");
        }

        /// <summary>
        /// get engine ranks
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetEngineRanks()
        {
            return Processed(App.memory.EngineCompanies.Select(item =>
                {
                    var company = new DisplayEngineCompany(item.Id);
                    // Only the current project counts. Its four attributes are each truncated to
                    // int and summed, so power 80.9, reliability 70, heating 60 and fuel economy
                    // 50 score 80 + 70 + 60 + 50 = 260.
                    var currentProject = company.CurrentProject;
                    return new
                    {
                        company.Id,
                        Reputation = new DisplayReputation(new Reputation
                        {
                            Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {
                                {
                                    App.memory.Date, new System.Collections.Generic.List<int>()
                                    {
                                        (int) currentProject.Power,
                                        (int) currentProject.Reliability,
                                        (int) currentProject.Heating,
                                        (int) currentProject.FuelEconomy
                                    }.Sum()
                                }
                            }
                        }, App.memory.Date.Year, 5)
                    };
                }
            ), App.memory.Conditions["Reputation"]["EngineRanks"], "Reputation");
        }
        
        /// <summary>
        /// get tyre ranks
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> GetTyreRanks()
        {
            // Each parameter of the current tyre project contributes Performance plus
            // WearResistance, truncated to int after adding, and the contributions are summed
            // across all parameters.
            return Processed(App.memory.TyreCompanies.Select(item =>
                {
                    var company = new DisplayTyreCompany(item.Id);
                    return new
                    {
                        company.Id,
                        Reputation = new DisplayReputation(new Reputation
                        {
                            Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {
                                {
                                    App.memory.Date,
                                    company.CurrentProject.Parameters.Select(parameter => parameter.Value).Sum(
                                        parameter =>
                                            (int) (parameter.Performance + parameter.WearResistance))
                                }
                            }
                        }, App.memory.Date.Year, 5)
                    };
                }
            ), App.memory.Conditions["Reputation"]["TyreRanks"], "Reputation");
        }

        /// <summary>
        /// Compatibility table read fresh from App.memory on every access, keyed by driver tier.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> Data =>
            App.memory.ReputationCompare;

        /// <summary>
        /// Assigns tier labels by quota. Items are visited from highest to lowest score. Each item
        /// walks the tiers in ascending ConditionValue.Value order and takes the first tier whose
        /// quota is not yet full. For example, with 10 items and tiers A, B and C holding shares
        /// 20, 30 and 50, the top 2 get A, the next 3 get B and the last 5 get C. The field
        /// argument names which member holds the DisplayReputation score.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> Processed(
            System.Collections.Generic.IEnumerable<object> list, ConditionValues condition, string field = "Reputation")
        {
            var result = new System.Collections.Generic.Dictionary<int, string>();
            // The score is read through GetValue under the field name, cast to DisplayReputation
            // and then to int. Equal scores keep their input order because OrderByDescending is a
            // stable sort.
            var ordered = list.OrderByDescending(item => Convert.ToDouble((int) (item.GetValue(field) as DisplayReputation)))
                .ToList();
            // Lower Value means an earlier tier, so the top-scoring items fill it first.
            var levels = condition.Coefficients.OrderBy(item => item.Value).ToList();
            var coefficients = condition.Values;
            // The final tier accepts every leftover item regardless of its quota, so every item
            // gets a label. An empty Coefficients table makes Last throw
            // InvalidOperationException.
            var last = levels.Last();
            foreach (var item in ordered)
            {
                foreach (var coefficient in levels)
                {
                    // The quota is the share, taken from condition.Values and treated as a
                    // percentage, applied to the total item count and rounded away from zero. For
                    // example, 7 items at 25% gives 1.75, which rounds to 2, and 10 items at 15%
                    // gives 1.5, which also rounds to 2. Rounded quotas can therefore add up to
                    // more than the item count, leaving later tiers with fewer items.
                    var coefficientCount = Math.Round(ordered.Count * (double) coefficients[coefficient.Key] / 100,
                        MidpointRounding.AwayFromZero);
                    // The number of labels already given for this tier is recounted from the
                    // result each time, so the cost grows with the square of the item count.
                    if (result.Count(pair => pair.Value == coefficient.Key) < coefficientCount || coefficient.Key == last.Key)
                    {
                        // The key is the Id member read through GetValue. Two items with the same
                        // Id make Dictionary.Add throw ArgumentException.
                        result.Add(Convert.ToInt32(item.GetValue("Id")), coefficient.Key);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// One tier covering 100% of items, so every ranked team lands in "Average". A new instance
        /// is built on every access.
        /// </summary>
        private static ConditionValues TeamMarketAbilities => new ConditionValues()
        {
            Coefficients = new System.Collections.Generic.Dictionary<string, ConditionValue>()
            {
                {
                    "Average", new ConditionValue()
                    {
                        Value = 2,
                        Values = new System.Collections.Generic.Dictionary<string, double>()
                    }
                }
            },
            Values = new System.Collections.Generic.Dictionary<string, ConditionValue>()
            {
                {
                    "Average", new ConditionValue()
                    {
                        Value = 100,
                        Values = new System.Collections.Generic.Dictionary<string, double>()
                    }
                }
            }
        };

        /// <summary>
        /// The DisplayTeam objects themselves are ranked, with their MarketAbility member as the
        /// score and their Id as the key.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> GetTeamMarketAbilities(int year)
        {
            return Processed(App.memory.Teams.Select(item => new DisplayTeam(item.Id, year)), TeamMarketAbilities,
                "MarketAbility");
        }

        /// <summary>
        /// driver reputations
        /// </summary>
        /// <param name="year">год расчета</param>
        /// <returns>id пилота => репутация</returns>
        public System.Collections.Generic.Dictionary<int, string> GetDriverReputations(int year)
        {
            // Ranks every non-retired driver for the year by the Reputation member of
            // DisplayDriver against the configured DriverReputations tiers.
            return Processed(App.memory.Drivers.Select(item => new DisplayDriver(item.Id, year)).Where(item => item.DriverContract?.IsRetire != true),
                App.memory.Conditions["Reputation"]["DriverReputations"], "Reputation");
        }

        /// <summary>
        /// One tier covering 100% of items, so every ranked driver gets "Normal".
        /// </summary>
        private static ConditionValues DriverMarketAbilities => new ConditionValues()
        {
            Coefficients = new System.Collections.Generic.Dictionary<string, ConditionValue>()
            {
                {
                    "Normal", new ConditionValue()
                    {
                        Value = 3,
                        Values = new System.Collections.Generic.Dictionary<string, double>()
                    }
                }
            },
            Values = new System.Collections.Generic.Dictionary<string, ConditionValue>()
            {
                {
                    "Normal", new ConditionValue()
                    {
                        Value = 100,
                        Values = new System.Collections.Generic.Dictionary<string, double>()
                    }
                }
            }
        };

        /// <summary>
        /// driver market abilities
        /// </summary>
        /// <param name="year">год расчета</param>
        /// <returns>id пилота => рыночная ценность</returns>
        public System.Collections.Generic.Dictionary<int, string> GetDriverMarketAbilities(int year)
        {
            // Same driver set as GetDriverReputations, scored by MarketAbility.
            return Processed(App.memory.Drivers.Select(item => new DisplayDriver(item.Id, year)).Where(item => item.DriverContract?.IsRetire != true),
                DriverMarketAbilities, "MarketAbility");
        }

        private System.Collections.Generic.Dictionary<int, string> GetTeamCarQualities(int year)
        {
            return Processed(App.memory.Teams.Select(item =>
            {
                var team = new DisplayTeam(item.Id, year);
                // Each car's quality is the mean of its aero component levels and its chassis
                // level, and the team takes its best car. Aero levels 3, 4 and 5 with chassis 8
                // give (12 + 8) / 4 = 5.
                var quality = team.Cars.Max(car =>
                    (car.AeroComponents.Sum(component => component.Value.Level) + car.ChassisProject.Level) /
                    (car.AeroComponents.Count + 1));
                return new
                {
                    team.Id,
                    Quality = new DisplayReputation(new Reputation
                    {
                        Changes = new System.Collections.Generic.Dictionary<Date, double>()
                            {{App.memory.Date, quality}}
                    }, year, 5)
                };
            }), App.memory.Conditions["Reputation"]["TeamCarQualities"], "Quality");
        }
    }
}
