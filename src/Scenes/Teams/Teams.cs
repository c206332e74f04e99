/*
 * Drives the teams list screen: a virtualized ListView of search-filtered teams, with buttons to
 * add, edit and remove a team. Before editing or adding, App.memory is cloned into the shared
 * CurrentMemory snapshot. Cancel then restores App.memory from that snapshot, while Save drops it
 * and keeps the changes. Adding seeds a new team with default values, buildings, aero projects,
 * two finance weeks, a manager and a chassis project before opening TeamItemEdit. Removing deletes
 * the team and every record linked to it by team id, then rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using GeneratorOfFace;
using Helpers;
using Helpers.ChassisHelper;
using Models;
using Models.AeroComponent;
using Models.Chassis;
using Models.Finance;
using Models.Manager;
using Models.Person.Driver;
using Models.Team;
using Newtonsoft.Json;
using Scenes.Elements;
using Scenes.LeftMenu;
using Scenes.Teams.TeamItemEdit;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams
{
    public class Teams
    {
        private VisualTreeAsset _templatePrefab;

        private static string Template => "Teams/teams-list";

        private VisualTreeAsset TemplatePrefab => _templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// The snapshot lives in a static on LeftMenu, so it is shared with code outside this class
        /// rather than owned by one Teams instance.
        /// </summary>
        private static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }

        private enum Elements
        {
            SearchPlaceholder,
            RemoveTeam,
            SaveButton,
            CancelButton
        }

        private VisualElement Root { get; set; }

        private VisualElement Element { get; set; }

        private VisualElement Panel { get; set; }

        private ListView Container { get; set; }

        private static Date Date => App.memory.Date;

        /// <summary>
        /// This is recomputed on every read. It wraps each team in a new DisplayTeam, keeps those
        /// whose name contains the search text ignoring case, and numbers the survivors from 0
        /// after filtering. Blank or whitespace-only text keeps all teams, and a null SearchField
        /// counts as empty text.
        /// </summary>
        private List<Tuple<int, DisplayTeam>> FilteredTeams => App.memory.AllTeams.Select(item => new DisplayTeam(item.Id)).Where(item =>
        {
            var searchValue = SearchField?.value ?? "";
            return string.IsNullOrWhiteSpace(searchValue) || item.Name.ToLower().Contains(searchValue.ToLower());
        }).Select((item, index) => new Tuple<int, DisplayTeam>(index, item)).ToList();

        private BetterTextField SearchField { get; set; }

        private Button SearchButton { get; set; }

        private Button AddButton { get; set; }

        /// <summary>
        /// Edit screens get these actions added to their own events, which copies the delegate
        /// value at that moment. Handlers attached here later are not seen by editors that are
        /// already open.
        /// </summary>
        public Action CancelClicked { get; set; } 

        public Action SaveClicked { get; set; }

        private readonly Func<string, string> _translate = (item) => LangHelper.GetPhrase("Team", item).LineBreaks();

        /// <summary>
        /// Keyed by TeamItem.Uuid. BindItem looks items up by the row element's name, so each
        /// TeamItem panel must be named with its Uuid. Entries are only ever added.
        /// </summary>
        private Dictionary<string, TeamItem> TeamItems { get; set; } = new Dictionary<string, TeamItem>();

        public Teams(VisualElement root, VisualElement element)
        {
            Root = root;
            Element = element;
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;
            var panel = TemplatePrefab.CloneTree();
            element.Add(panel);
            Panel = panel;
            Container = panel.Q<ListView>("main-screen-content-scroll");
            // This runs before SearchField is assigned, so FilteredTeams sees a null field and the
            // first fill lists every team.
            Initialize(panel);

            SearchField = panel.Q<BetterTextField>("SearchField");
            SearchField.value = string.Empty;
            SearchField.Placeholder = _translate($"{Elements.SearchPlaceholder}");
            SearchButton = panel.Q<Button>("SearchButton");
            // The filter is re-evaluated when the search button is clicked.
            SearchButton.clicked += () =>
            {
                Initialize(panel);
            };

            // Every row has the same 48-unit height, so the ListView can virtualize rows and
            // recycle them through makeItem, bindItem and unbindItem.
            Container.fixedItemHeight = 48;
            Container.selectionType = SelectionType.None;
            Container.makeItem = MakeItem;
            Container.bindItem = BindItem;
            Container.unbindItem = UnbindItem;

            AddButton = panel.Q<Button>("AddButton");
            AddButton.clicked += () =>
            {
                // The snapshot is taken before any mutation because the new team and its records
                // are written straight into App.memory. Cancelling restores this copy.
                CurrentMemory = App.memory.Clone<Memory>();
                element.Clear();
                // The defaults give one history entry and one car model entry covering all years
                // through int.MinValue and int.MaxValue. NumberSeasons is drawn from 1 to 40
                // inclusive, and TestTrackId from 1 to Tracks.Count inclusive.
                var team = new Models.Team.Team
                {
                    TeamHistories = new List<TeamHistory>
                    {
                        new()
                        {
                            Name = "New",
                            YearStart = int.MinValue,
                            YearEnd = int.MaxValue,
                        },
                    },
                    CarModelHistories = new Dictionary<int, Models.Team.CarModelHistory>
                    {
                        {
                            int.MinValue,
                            new Models.Team.CarModelHistory
                            {
                                Colors = Enumerable.Range(1, 3).Select(item =>
                                {
                                    // Produces the keys _PaintColor1 to _PaintColor3, all white.
                                    return new KeyValuePair<string, string>($"_PaintColor{item}", "#FFFFFF");
                                }).ToDictionary(item => item.Key, item => item.Value),
                            }
                        }
                    },
                    TeamLevel = 1,
                    NumberSeasons = App.runtime.Rnd.Next(1, 41),
                    Reputation = new Reputation {Changes = new Dictionary<Date, double> {{Date, 0}}},
                    MarketAbility = new Reputation {Changes = new Dictionary<Date, double> {{Date, 0}}},
                    NewReputation = new ParameterValue(0),
                    TrustLvl = new ParameterValue(100, 100),
                    AuthorityPoints = new ParameterValue(0),
                    DesignPoints = new ParameterValue(0),
                    DevelopmentPoints = new ParameterValue(0),
                    NegotiationPoints = new ParameterValue(0),
                    ResearchPoints = new ParameterValue(0),
                    OnTrackTestingPoints = new ParameterValue(0),
                    TyresTestingPoints = new ParameterValue(0),
                    EngineTestingPoints = new ParameterValue(0),
                    Finance = 5,
                    Balance = 1_000_000,
                    DriverUniform = FaceHelper.GetRandDriverUniform(),
                    Sponsorship = 10,
                    SponsorSearchType = null,
                    FinancialCrisis = null,
                    TestTrackId = App.runtime.Rnd.Next(1, App.memory.Tracks.Count + 1),
                    HiringDriversInSeason = new Dictionary<int, Dictionary<DriverRole, bool>>()
                };
                // The id returned here links all the records created below to this team.
                var teamId = App.memory.AllTeams.AddWithAutoId(team);
                // Each building type gets one building at its minimum level.
                foreach (var type in App.memory.BuildingTypes)
                {
                    App.memory.TeamBuildings.AddWithAutoId(new Models.Team.TeamBuilding
                    {
                        TeamId = teamId,
                        BuildingTypeId = type.Id,
                        Level = type.MinLevel
                    });
                }

                // Each aero component type gets one project at level 1.
                foreach (var type in App.memory.AeroComponentTypes)
                {
                    App.memory.AeroComponentProjects.AddWithAutoId(new AeroComponentProject
                    {
                        ComponentTypeId = type.Id,
                        Level = 1,
                        TeamId = teamId
                    });
                }
                var displayTeam = new DisplayTeam(teamId);
                // The zeroed revenue and expense lists are serialized once. Each finance record
                // below deserializes its own copy, so no two records share list instances.
                var revenue = App.memory.FinanceRevenueTypes.Select(revenueType => new FinanceRevenue
                {
                    TypeId = revenueType.Id,
                    Value = 0
                }).ToList().SerializeObject();
                var expenses = App.memory.FinanceExpensesTypes.Select(expensesType => new FinanceExpenses
                {
                    TypeId = expensesType.Id,
                    Value = 0
                }).ToList().SerializeObject();
                // Two finance periods are created, the previous week and the current week.
                List<Date> dates = new List<Date>();
                dates.Add(Date.AddWeeks(-1));
                dates.Add(Date);
                foreach (var d in dates)
                {
                    App.memory.Finances.AddWithAutoId(new Finance
                    {
                        TeamId = displayTeam.Id,
                        FinancePeriod = new Date { Year = d.Year, Week = d.Week },
                        Revenue = JsonConvert.DeserializeObject<List<FinanceRevenue>>(revenue),
                        Expenses = JsonConvert.DeserializeObject<List<FinanceExpenses>>(expenses)
                    });
                }
                TeamItemManagerEdit.AddManager(displayTeam.Id);
                // This creates the current year's chassis project if none exists. The returned
                // wrapper is not used.
                ChassisProject(displayTeam);
                var teamItemEdit = new TeamItemEdit.TeamItemEdit(root, element, displayTeam);
                // Chaining these means the editor's cancel and save run this screen's CancelEvent
                // and SaveEvent.
                teamItemEdit.CancelClicked += CancelClicked;
                teamItemEdit.SaveClicked += SaveClicked;
            };
            
            panel.TranslateUIToolkitText();
        }

        /// <summary>
        /// Rebuilds itemsSource from the current filter, refreshes the rows and reapplies
        /// translations.
        /// </summary>
        private void Initialize(VisualElement panel)
        {
            Container.itemsSource = FilteredTeams;
            Container.RefreshItems();
            panel.TranslateUIToolkitText();
        }

        private VisualElement MakeItem()
        {
            var teamItem = new TeamItem();
            TeamItems.Add(teamItem.Uuid, teamItem);
            return teamItem.Panel;
        }

        /// <summary>
        /// Rows are recycled, so each bind replaces the handlers with plain assignment. With +=, a
        /// reused row would also keep handlers for the team it showed earlier. The team comes from
        /// the filtered tuple at this index.
        /// </summary>
        private void BindItem(VisualElement element, int index)
        {
            var teamItem = TeamItems[element.name];
            var (_, team) = (Tuple<int, DisplayTeam>)Container.itemsSource[index];
            teamItem.Initialize(team, index);
            teamItem.EditClicked = () =>
            {
                CurrentMemory = App.memory.Clone<Memory>();
                Element.Clear();
                // The editor replaces the list inside Element, which was cleared on the line
                // above.
                var teamItemEdit = new TeamItemEdit.TeamItemEdit(Root, Element, team);
                teamItemEdit.CancelClicked += CancelClicked;
                teamItemEdit.SaveClicked += SaveClicked;
            };
            teamItem.RemoveClicked = () =>
            {
                // The confirmation popup is placed in the screen's content container, and the
                // removal phrase gets the team name through the Name placeholder.
                var popupElement = new ActionPopupElement(Panel.Q<VisualElement>("main-screen-content-container"))
                {
                    Message = _translate($"{Elements.RemoveTeam}").Format(new Dictionary<string, object> { { "Name", team.Name } }),
                    SaveButtonText = _translate($"{Elements.SaveButton}"),
                    CancelButtonText = _translate($"{Elements.CancelButton}")
                };
                // Nothing is deleted until the popup's save button is clicked. Then the team is
                // removed, along with every contract, project, championship, stat, finance record
                // and building that carries its TeamId, and its logos matched by ExternalId.
                popupElement.SaveClick += () =>
                {
                    App.memory.AllTeams.RemoveAll(it => it.Id == team.Id);
                    App.memory.DriverContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.StaffContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.EngineContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.TyreContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.BrakesContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.GearboxContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.HydraulicsContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.SuspensionContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.AeroComponentProjects.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.TeamChampionships.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.DriverChampionships.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.DriverStats.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.ChassisProjects.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.SponsorContracts.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.Finances.RemoveAll(it => it.TeamId == team.Id);
                    App.memory.TeamBuildings.RemoveAll(it => it.TeamId == team.Id);
                    App.runtime.Resources.TeamsLogos.RemoveAll(it => it.ExternalId == team.Id);
                    // The manager is read from the team's contract into a local before the
                    // contract records are removed. Its id then drives removal of the manager,
                    // their skills and their avatars.
                    if (team.MangerContract != null)
                    {
                        var manager = team.MangerContract.Manager;
                        App.memory.ManagerContracts.RemoveAll(it => it.TeamId == team.Id);
                        App.memory.Managers.RemoveAll(it => it.Id == manager.Id);
                        App.memory.ManagerSkills.RemoveAll(it => it.ManagerId == manager.Id);
                        App.runtime.Resources.ManagersAvatars.RemoveAll(it => it.ExternalId == manager.Id);
                    }
                    // Rebuilds the list with the current search text, so the removed team
                    // disappears.
                    Initialize(Panel);
                };
            };
        }

        /// <summary>
        /// Called whenever a row is unbound, for example when it scrolls out of view. It asks Unity
        /// to unload assets that are no longer referenced.
        /// </summary>
        private void UnbindItem(VisualElement element, int index)
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Language codes for the four tyre types that each new chassis project gets.
        /// </summary>
        private static readonly List<string> TyreTypeLang = new()
        { 
            "Hard", "Soft", "Intermediate", "Wet"
        };

        /// <summary>
        /// If the team already has a chassis project for the current year, the last such project is
        /// returned. Otherwise a new one is generated, stored in App.memory and returned.
        /// </summary>
        private static DisplayChassisProject ChassisProject(DisplayTeam team)
        {
            var existProject = team.ChassisProjects.LastOrDefault(item => item.Year == Date.Year);
            if (existProject is not null)
            {
                return existProject;
            }
            
            // The team's development preference picks the generator profile.
            // EarlySwitchingNextSeasonCar and None share the empty profile, and any other value
            // throws.
            var (length, angle, clearance) = team.DevelopmentMachinePreferences switch
            {
                DevelopmentMachinePreferences.ChassisFastCorners => ChassisHelper.GenerateValues("FastCorners"),
                DevelopmentMachinePreferences.ChassisSlowCorners => ChassisHelper.GenerateValues("SlowCorners"),
                DevelopmentMachinePreferences.ChassisDownforce => ChassisHelper.GenerateValues("Downforce"),
                DevelopmentMachinePreferences.EarlySwitchingNextSeasonCar or DevelopmentMachinePreferences.None => ChassisHelper.GenerateValues(""),
                _ => throw new ArgumentOutOfRangeException()
            };
            var parameters = ChassisHelper.CreateChassisParameters(length, angle, clearance);
            const int maxWidth = 50;
            var greenArea = ChassisHelper.GetGreenZone(parameters, maxWidth);
            // Complexity below is 0.5 + 0.1 * (5 - reliability). For example, a reliability of 5
            // gives 0.5 and a reliability of 3 gives 0.7.
            var reliability = team.Obj.TeamLevel.ToRandom25(0, 100);
            // Each tyre type starts at quality 1 with three temperature bands, 0–13, 14–25 and
            // 26–40, each with coefficient 1. The list is serialized here and deserialized into
            // Types.
            var types = TyreTypeLang.Select(langCode => new ChassisTyreType
            {
                LangCode = langCode,
                Quality = 1,
                Temperatures = new List<ChassisTemperature>
                {
                    new() { TemperatureRange = new Pair<int, int>(0, 13), Coefficient = 1 },
                    new() { TemperatureRange = new Pair<int, int>(14, 25), Coefficient = 1 },
                    new() { TemperatureRange = new Pair<int, int>(26, 40), Coefficient = 1 },
                }
            }).ToList().SerializeObject();
            // The name is the first three characters of the team name plus "1", so "Alpha" gives
            // "Alp1" and a null name gives "1". The slice needs at least three characters.
            // NextLevels holds 2 through MaxLevel, so a MaxLevel of 5 gives 2, 3, 4 and 5.
            var projectData = new ChassisProject
            {
                Name = team.Name?[..3] + 1,
                TeamId = team.Id,
                Year = Date.Year,
                Level = 1,
                Complexity = 0.5 + 0.1 * (5 - reliability),
                Parameters = parameters,
                GreenZone = new ChassisParameter { LangCode = "SetupGreenArea", Value = greenArea, LastChange = 0 },
                ImprovedGreenZone = greenArea,
                Types = JsonConvert.DeserializeObject<List<ChassisTyreType>>(types),
                NextLevels = Enumerable.Range(2, App.runtime.MaxLevel - 1)
                    .Select(item => new ChassisNextLevel { Value = item, State = ChassisNextLevelStat.Default })
                    .ToList(),
                Problems = new List<ChassisProblem>(),
                ResearchType = ResearchType.None,
                Length = length,
                Angle = angle,
                Clearance = clearance,
                IsMaking = true
            };

            var parameterItems = projectData.Parameters.Select(item => item.LangCode).ToList();
            var parameterValues = projectData.Parameters.ToDictionary(item => item.LangCode, item => item.Value);
            // The count falls between 1 and parameterItems.Count - 1, so with 6 parameters there
            // are 1 to 5 problems and at least one parameter stays problem-free.
            var problemsCount = App.runtime.Rnd.Next(1, parameterItems.Count);
            for (var j = 0; j < problemsCount; j++)
            {
                // Each chosen key is removed after use, so no parameter gets two problems. Each
                // problem's value is 0.1 or 0.2, and its expected value is the parameter's current
                // value.
                var key = parameterItems[App.runtime.Rnd.Next(0, parameterItems.Count)];
                projectData.Problems.Add(new ChassisProblem
                {
                    LangCode = key,
                    Value = App.runtime.Rnd.Next(1, 3) / 10.0,
                    ExpectedValue = parameterValues[key],
                    State = ChassisProblemState.Default
                });
                parameterItems.Remove(key);
            }

            // The display wrapper is built from projectData.Id after the project is inserted.
            App.memory.ChassisProjects.AddWithAutoId(projectData);
            return new DisplayChassisProject(projectData.Id);
        }

        private void CancelEvent()
        {
            // There is nothing to restore when no edit or add has taken a snapshot.
            if (CurrentMemory is null)
            {
                return;
            }

            // App.memory becomes a fresh clone of the snapshot rather than the snapshot itself.
            // Clearing the snapshot afterwards stops a second cancel from restoring it again.
            App.memory = CurrentMemory.Clone<Memory>();
            CurrentMemory = null;
        }

        private void SaveEvent()
        {
            // The changes are already in App.memory, so saving only drops the snapshot, and a
            // later cancel cannot roll them back.
            CurrentMemory = null;
        }
    }
}
