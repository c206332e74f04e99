using ExtUI;
using Helpers;
using Models;
using Models.Person.Driver;
using Models.RaceEvent;
using Models.Team;
using Models.Weekend;
using Scenes.Championships.ChampionshipItemEdit.Content;
using Scenes.Championships.ChampionshipItemEdit.Popups;
using Scenes.Elements;
using Scenes.Elements.Tab;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit
{
    /// <summary>
    /// Объект панели в списке расписаний гонок на сезон
    /// </summary>
    public class ChampionshipItemCalendarRaceWeekend
    {
        /// <summary>
        /// Имя ресурса файла шаблона
        /// </summary>
        private static string Template => "Championships/line-championship-calendar-raceweekend";

        /// <summary>
        /// Шаблон объекта панели в списке расписаний гонок на сезон
        /// </summary>
        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Шаблон объекта панели в списке расписаний гонок на сезон
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// Панель объекта панели в списке расписаний гонок на сезон
        /// </summary>
        public VisualElement Panel { get; set; }

        /// <summary>
        /// Метка даты в объекте панели в списке расписаний гонок на сезон
        /// </summary>
        private Label Date { get; set; }

        /// <summary>
        /// Флаг в объекте панели в списке расписаний гонок на сезон
        /// </summary>
        private Image Flag { get; set; }

        /// <summary>
        /// Метка страны в объекте панели в списке расписаний гонок на сезон
        /// </summary>
        private Label Country { get; set; }

        /// <summary>
        /// Метка типа в объекте панели в списке расписаний гонок на сезон
        /// </summary>
        private Label Type { get; set; }

        /// <summary>
        /// Переключатель в объекте панели в списке расписаний гонок на сезон
        /// </summary>
        private RadioButton RadioButton { get; set; }

        /// <summary>
        ///  Событие переключения объекта панели в списке расписаний гонок на сезон
        /// </summary>
        public Action<int> Selected { get; set; }

        /// <summary>
        /// Объект панели в списке расписаний гонок на сезон
        /// </summary>
        public ChampionshipItemCalendarRaceWeekend(VisualElement container, DisplayRaceEvent raceEvent, int? index = null)
        {
            Panel = TemplatePrefab.CloneTree();
            Date = Panel.Q<Label>("date-text");
            // Shows the week number first and then the year, separated by " - ".
            Date.text = $"{raceEvent.Date.Week} - {raceEvent.Date.Year}";
            Flag = Panel.Q<Image>("flag-icon");
            Flag.image = raceEvent.Track.Flag.texture;
            Country = Panel.Q<Label>("country-text");
            Country.text = raceEvent.Track.Country;
            Type = Panel.Q<Label>("type-text");
            Type.text = $"{raceEvent.Type}";
            RadioButton = Panel.Q<RadioButton>("radio-button");
            RadioButton.RegisterCallback<ClickEvent>(_ =>
            {
                // Sends the event id; with no subscriber the click does nothing.
                Selected?.Invoke(raceEvent.Id);
            });
            // With an index the panel is inserted at that position, which keeps the calendar in
            // date order; without one it goes to the end.
            if (index.HasValue)
            {
                container.Insert(index.Value, Panel);
            }
            else
            {
                container.Add(Panel);
            }
        }
    }

    /// <summary>
    /// Класс TabContent «Редактирование чемпионата»
    /// </summary>
    public class ChampionshipItemEdit
    {
        /// <summary>
        /// Типа вкладок
        /// </summary>
        private enum TabTypes
        {
            /// <summary>
            /// Вкладка "Общее"
            /// </summary>
            General,

            /// <summary>
            /// Вкладка "Календарь"
            /// </summary>
            Calendar,

            /// <summary>
            /// Вкладка "Команды"
            /// </summary>
            Teams,

            /// <summary>
            /// Вкладка "Дополнительно"
            /// </summary>
            GrowthReputationDrivers
        }

        /// <summary>
        /// Функция для получения перевода
        /// </summary>
        private readonly Func<string, string> translate = item =>
        {
            return LangHelper.GetPhrase("ChampionshipEdit", $"{item}").LineBreaks();
        };

        /// <summary>
        /// Событие нажатия кнопки отмены
        /// </summary>
        public Action CancelClicked { get; set; }

        /// <summary>
        /// Событие нажатия кнопки сохранения
        /// </summary>
        public Action SaveClicked { get; set; }
        
        /// <summary>
        /// Конструктор класса TabContent «Редактирование чемпионата»
        /// </summary>
        public ChampionshipItemEdit(VisualElement root, VisualElement container, DisplayChampionship championship)
        {
            var values = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
            var tabContainer = new TabContainer(container);
            var tabs = new List<ChampionshipItemBaseEdit>();
            foreach (var item in values)
            {
                // Tabs are created and added in the declaration order of TabTypes, and each tab
                // title is the translation of its enum name.
                ChampionshipItemBaseEdit tab = item switch
                {
                    TabTypes.General => new ChampionshipItemGeneralEdit(root, container, championship),
                    TabTypes.Calendar => new ChampionshipItemCalendarEdit(root, container, championship),
                    TabTypes.Teams => new ChampionshipItemTeamsEdit(root, container, championship),
                    TabTypes.GrowthReputationDrivers => new ChampionshipItemGrowthReputationDriversEdit(container, championship),
                    _ => throw new ArgumentOutOfRangeException()
                };
                tabs.Add(tab);
                // Errors are shown as soon as each tab is built, before the user changes anything.
                foreach (var (key, element, message) in tab.Validate())
                {
                    element?.SetError(key, message);
                }
                tab.Panel.TranslateUIToolkitText();
                tabContainer.AddTab(translate($"{item}"), tab.Panel);
            }
            var buttons = new TabBottomButtons(container);
            buttons.SaveClicked += () =>
            {
                // Every tab is validated before any tab saves, so a failing check leaves the
                // championship unchanged.
                var results = tabs.SelectMany(item => item.Validate()).ToList();
                foreach (var (key, element, message) in results)
                {
                    element.SetError(key, message);
                }
                // Saving goes ahead only when every message is null or whitespace; a single
                // non-empty message stops it.
                if (!results.All(item => string.IsNullOrWhiteSpace(item.Item3)))
                {
                    return;
                }
                foreach (var item in tabs)
                {
                    item.Save();
                }
                // Raised only after every tab has saved.
                SaveClicked?.Invoke();
            };
            buttons.CancelClicked += () =>
            {
                CancelClicked?.Invoke();
            };
        }
    }

    /// <summary>
    /// Класс TabContent «Общее» «Редактирование чемпионата»
    /// </summary>
    public class ChampionshipItemGeneralEdit : ChampionshipItemBaseEdit
    {
        /// <summary>
        /// Элементы редактирования
        /// </summary>
        private enum Elements
        {
            /// <summary>
            /// Компонент редактирования «Название»
            /// </summary>
            Name,

            /// <summary>
            /// Компонент редактирования «Репутация»
            /// </summary>
            Reputation,

            /// <summary>
            /// Компонент редактирования «Команды»
            /// </summary>
            DriversOnTrackPerTeam,

            /// <summary>
            /// Компонент редактирования «Макс. возвр.»
            /// </summary>
            MaxAge,

            /// <summary>
            /// Компонент редактирования «В интерфейсе»
            /// </summary>
            InInterface
        }

        /// <summary>
        /// Имя ресурса файла шаблона
        /// </summary>
        private static string Template => "Championships/tab-championship-general";

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// DisplayChampionship «Редактирование чемпионата»
        /// </summary>
        private DisplayChampionship Championship { get; set; }
        
        /// <summary>
        /// Функция для получения перевода
        /// </summary>
        private readonly Func<string, string> translate = item =>
        {
            return LangHelper.GetPhrase("ChampionshipGeneralEdit", $"{item}").LineBreaks();
        };
        
        /// <summary>
        /// Компонент редактирования «Название»
        /// </summary>
        private InputLineElement Name { get; set; }

        /// <summary>
        /// Компонент редактирования «Репутация»
        /// </summary>
        private IntegerInputLineElement Reputation { get; set; }

        /// <summary>
        /// Компонент редактирования «Команды»
        /// </summary>
        private DropdownLineElement<int> DriverOnTrackPerTeam { get; set; }

        /// <summary>
        /// Компонент редактирования «Макс. возвр.»
        /// </summary>
        private DropdownLineElement<int> MaxAge { get; set; }

        /// <summary>
        /// Компонент редактирования «В интерфейсе»
        /// </summary>
        private CheckboxLineElement InInterface { get; set; }

        /// <summary>
        /// Конструктор класса TabContent «Общее» «Редактирование чемпионата»
        /// </summary>
        public ChampionshipItemGeneralEdit(VisualElement root, VisualElement container, DisplayChampionship championship)
        {
            Championship = championship;
            Panel = TemplatePrefab.CloneTree();
            var content = Panel.Q<VisualElement>("tab-championship-general");
            Name = new InputLineElement(content, translate($"{Elements.Name}"))
            {
                Value = championship.Name
            };
            // Reputation input is bounded by the runtime minimum and maximum level.
            Reputation = new IntegerInputLineElement(content, translate($"{Elements.Reputation}"))
            {
                Value = Convert.ToInt32(championship.Reputation),
                MinValue = App.runtime.MinLevel,
                MaxValue = App.runtime.MaxLevel,
            };
            DriverOnTrackPerTeam = new DropdownLineElement<int>(content, translate($"{Elements.DriversOnTrackPerTeam}"));
            // Choices are 1 to 10 drivers per team.
            DriverOnTrackPerTeam.AddValues(Enumerable.Range(1, 10).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());
            DriverOnTrackPerTeam.Value = championship.DriversOnTrackPerTeam;
            // The visibility of this field depends on Playable.
            DriverOnTrackPerTeam.Hide(championship.Playable);
            MaxAge = new DropdownLineElement<int>(content, translate($"{Elements.MaxAge}"));
            // Enumerable.Range takes a start and a count, so the choices are 16 to 99.
            MaxAge.AddValues(Enumerable.Range(16, 84).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());
            MaxAge.Value = championship.MaxAge;
            InInterface = new CheckboxLineElement(content, translate($"{Elements.InInterface}"))
            {
                Value = championship.InInterface
            };
            container.Add(Panel);
        }

        /// <summary>
        /// Валидация
        /// </summary>
        /// <returns></returns>
        public override List<Tuple<string, BaseElement, string>> Validate() => new()
        {
            new Tuple<string, BaseElement, string>
            (
                "Name", Name,
                string.IsNullOrWhiteSpace(Name.Value) ? "The name cannot be empty" : null
            ),
            new Tuple<string, BaseElement, string>
            (
                "DriverOnTrackPerTeam", DriverOnTrackPerTeam,
                DriverOnTrackPerTeam.Value > 0 ? null : "There should be more than 0 drivers on the track"
            ),
            new Tuple<string, BaseElement, string>
            (
                "MaxAge", MaxAge,
                MaxAge.Value > 0 ? null : "The maximum age must be greater than zero"
            ),
        };

        /// <summary>
        /// Сохранить
        /// </summary>
        public override void Save()
        {
            // Values are written without checks; the edit screen calls Save only after every tab
            // has passed validation.
            Championship.Name = Name.Value;
            Championship.Reputation = Reputation.Value;
            Championship.DriversOnTrackPerTeam = DriverOnTrackPerTeam.Value;
            Championship.MaxAge = MaxAge.Value;
            Championship.InInterface = InInterface.Value;
        }
    }

    /// <summary>
    /// Класс TabContent «Рост репутации пилотов» «Редактирование чемпионата»
    /// </summary>
    public class ChampionshipItemGrowthReputationDriversEdit : ChampionshipItemBaseEdit
    {
        /// <summary>
        /// Имя ресурса файла шаблона
        /// </summary>
        private static string Template => "Championships/tab-championship-general";

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// DisplayChampionship «Редактирование чемпионата»
        /// </summary>
        private DisplayChampionship Championship { get; set; }

        /// <summary>
        /// Поля редактирования
        /// </summary>
        private Dictionary<string, DoubleInputLineElement> Fields { get; set; } = new();
        
        /// <summary>
        /// Функция для получения перевода
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("ChampionshipAdditionalTeamEdit", $"{item}").LineBreaks();

        /// <summary>
        /// Конструктор класса TabContent «Рост репутации пилотов» «Редактирование чемпионата»
        /// </summary>
        public ChampionshipItemGrowthReputationDriversEdit(VisualElement container, DisplayChampionship championship)
        {
            // Uses the general tab's template and content element, with one field per key of
            // GrowthReputationDrivers.
            Panel = TemplatePrefab.CloneTree();
            Championship = championship;
            var content = Panel.Q<VisualElement>("tab-championship-general");
            foreach (var (key, value) in Championship.GrowthReputationDrivers)
            {
                // Each field's label is the translation of its key, and values below 0 are not
                // accepted.
                Fields.Add(key, new DoubleInputLineElement(content, translate(key))
                {
                    Value = value,
                    MinValue = 0,
                });
            }
            container.Add(Panel);
        }
        
        /// <summary>
        /// Валидация
        /// </summary>
        /// <returns></returns>
        public override List<Tuple<string, BaseElement, string>> Validate() => new();

        /// <summary>
        /// Сохранить
        /// </summary>
        public override void Save()
        {
            foreach (var (key, value) in Fields)
            {
                // Fields were built from the same dictionary, so every key written here already
                // exists in it.
                Championship.GrowthReputationDrivers[key] = value.Value;
            }
        }
    }

    /// <summary>
    /// Объект панели в списке команд чемпионата
    /// </summary>
    public class ChampionshipItemTeam
    {
        /// <summary>
        /// Имя ресурса файла шаблона
        /// </summary>
        private static string Template => "Championships/line-championship-team";

        /// <summary>
        /// Шаблон объекта панели в списке команд чемпионата
        /// </summary>
        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Шаблон объекта панели в списке команд чемпионата
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        /// <summary>
        /// Панель объекта панели в списке команд чемпионата
        /// </summary>
        public VisualElement Panel { get; set; }

        /// <summary>
        /// Логотип объекта панели в списке команд чемпионата
        /// </summary>
        private Image Logo { get; set; }

        /// <summary>
        /// Имя в объекте панели в списке команд чемпионата
        /// </summary>
        private Label TeamName { get; set; }

        /// <summary>
        /// Метка репутации в объекте панели в списке команд чемпионата
        /// </summary>
        private Label Reputation { get; set; }

        /// <summary>
        /// Выпадающий список репутации в объекте панели в списке команд чемпионата
        /// </summary>
        private DropdownElement<int> ReputationDropDownElement { get; set; }

        /// <summary>
        /// Переключатель в объекте панели в списке команд чемпионата
        /// </summary>
        private RadioButton RadioButton { get; set; }

        /// <summary>
        ///  Событие переключения объекта панели в списке команд чемпионата
        /// </summary>
        public Action<int> Selected { get; set; }

        /// <summary>
        ///  Событие изменения репутации объекта панели в списке команд чемпионата
        /// </summary>
        public Action<int, int> ReputationChange { get; set; }

        /// <summary>
        /// Объект панели в списке команд чемпионата
        /// </summary>
        public ChampionshipItemTeam(VisualElement container, DisplayTeamChampionship teamChampionship)
        {
            Panel = TemplatePrefab.CloneTree();
            var championship = teamChampionship.Championship;
            var team = teamChampionship.Team;
            Logo = Panel.Q<Image>("team-icon");
            Logo.image = team.Logo<Texture>(100u, true);
            TeamName = Panel.Q<Label>("team-name");
            TeamName.text = team.Name;
            Reputation = Panel.Q<Label>("reputation-text");
            Reputation.text = $"{team.Reputation}";
            // The plain reputation label is hidden; the rank dropdown is shown in its place.
            Reputation.AddToClassList("hide__display");
            var count = championship.ChampionshipTeams.Count;
            ReputationDropDownElement = new DropdownElement<int>(Panel.Q<VisualElement>("left"));
            // One rank per team in the championship, from 1 to the team count.
            ReputationDropDownElement.AddValues(Enumerable.Range(1, count).Select(item => new Tuple<int, string>(item, $"{item}")).ToList());
            // Rank is derived from reputation with integer division. With 10 teams and Multiplier
            // 10, reputation 100 gives 10 - 10 + 1 = 1, and reputation 10 gives rank 10. This is
            // the inverse of the formula in ChampionshipItemTeamsEdit.ReputationChange.
            ReputationDropDownElement.Value = count - (int)team.Reputation / championship.Multiplier + 1;
            ReputationDropDownElement.ValueChange += () =>
            {
                ReputationChange?.Invoke(teamChampionship.Id, ReputationDropDownElement.Value);
            };
            // The click sends the team championship id, not the team id; Remove looks that id up
            // in the shared list.
            RadioButton = Panel.Q<RadioButton>("radio-button");
            RadioButton.RegisterCallback<ClickEvent>(_ =>
            {
                Selected?.Invoke(teamChampionship.Id);
            });
            container.Add(Panel);
        }
    }

    /// <summary>
    /// Класс TabContent «Дополнительно» «Редактирование чемпионата»
    /// </summary>
    public class ChampionshipItemTeamsEdit : ChampionshipItemBaseEdit
    {
        /// <summary>
        /// Элементы заголовка
        /// </summary>
        private enum Elements
        {
            /// <summary>
            /// Компонент редактирования «Название»
            /// </summary>
            Name,

            /// <summary>
            /// Компонент редактирования «Репутация»
            /// </summary>
            Reputation
        }

        /// <summary>
        /// Имя ресурса файла шаблона
        /// </summary>
        private static string Template => "Championships/tab-championship-additional";

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Шаблон панели как объекта класса TabContent «Редактирование чемпионата»
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        
        /// <summary>
        /// Popup «Редактирование чемпионата»
        /// </summary>
        private ChampionshipItemTeamPopup Popup { get; set; }

        /// <summary>
        /// Memory
        /// </summary>
        private static Memory Memory => App.memory;

        /// <summary>
        /// Коллекция из TeamChampionship (команды в чемпионате)
        /// </summary>
        private static List<TeamChampionship> ChampionshipTeams => Memory.TeamChampionships;

        /// <summary>
        /// Коллекция из DriverChampionship (пилоты в чемпионате)
        /// </summary>
        private static List<DriverChampionship> ChampionshipDrivers => Memory.DriverChampionships;

        /// <summary>
        /// Панель как хедер списка объектов
        /// </summary>
        private VisualElement Header { get; set; }

        /// <summary>
        /// Панель как объекта в списке объектов
        /// </summary>
        private Dictionary<int, ChampionshipItemTeam> Lines { get; set; }
        
        /// <summary>
        /// Компонент смены этапа редактирования
        /// </summary>
        private RightElement RightElement { get; set; }

        /// <summary>
        /// Панель с кнопками добавления и удаления
        /// </summary>
        private ButtonAddRemoveLine ButtonAddRemoveLine { get; set; }
        
        /// <summary>
        /// Id команды в чемпионате
        /// </summary>
        private int? SelectedId { get; set; }

        /// <summary>
        /// Чемпионат
        /// </summary>
        private DisplayChampionship Championship { get; set; }
        
        /// <summary>
        /// Функция для получения перевода
        /// </summary>
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("ChampionshipAdditionalTeamEdit", item).LineBreaks();
        
        /// <summary>
        /// Конструктор класса TabContent «Дополнительно» «Редактирование чемпионата»
        /// </summary>
        public ChampionshipItemTeamsEdit(VisualElement root, VisualElement container, DisplayChampionship championship)
        {
            Panel = TemplatePrefab.CloneTree();
            Championship = championship;
            Popup = new ChampionshipItemTeamPopup(root, Panel.Q("popup-window__team"), championship);
            Header = Panel.Q<VisualElement>("main-screen-content-heading");
            // The shared template's heading is replaced with this tab's own Name and Reputation
            // labels.
            Header.Clear();
            AddLabel(Header, translate($"{Elements.Name}"));
            AddLabel(Header, translate($"{Elements.Reputation}"));
            var content = Panel.Q<VisualElement>("tab-championship-additional-scroll");
            Popup.SaveButtonClicked += teamId =>
            {
                var team = new DisplayTeam(teamId);
                ChampionshipTeams.AddWithAutoId(new TeamChampionship
                {
                    TeamId = team.Id, ChampId = championship.Id, Year = Memory.Date.Year
                });
                // Each driver under contract with the team gets an entry for this championship and
                // year, with empty points and places.
                foreach (var driver in team.DriversContracts)
                {
                    ChampionshipDrivers.AddWithAutoId(new DriverChampionship
                    {
                        DriverId = driver.Driver.Id, TeamId = team.Id, ChampId = championship.Id,
                        Year = Memory.Date.Year,
                        Points = new Dictionary<int, int>(), Places = new Dictionary<int, int>()
                    });
                }

                // The new team starts at zero reputation before FixReputation is run over the
                // championship's teams.
                team.Reputation = new ParameterValue(0);
                championship.FixReputation();
                // Rebuilding the list shows the new team and refreshes the team count check.
                Initialize(content, championship);
            };
            ButtonAddRemoveLine = new ButtonAddRemoveLine(container,
                Panel.Q<VisualElement>("template-button-add-remove-line"));
            ButtonAddRemoveLine.RemoveClicked += () => Remove(content, championship);
            ButtonAddRemoveLine.AddClicked += Add;
            Initialize(content, championship);
            container.Add(Panel);
        }

        /// <summary>
        /// Добавление метки
        /// </summary>
        private void AddLabel(VisualElement container, string text)
        {
            var label = new Label { text = text };
            var styles = new List<string> { "main-screen-content-heading-text", "width-202", 
                "margin-right-48", "text-color-all" };
            foreach (var item in styles)
            {
                label.AddToClassList(item);
            }
            
            container.Add(label);
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        private void Initialize(VisualElement content, DisplayChampionship championship)
        {
            // Lines and RightElement are recreated on every call, and the content is cleared, so
            // the method can run again after any add, remove or rank change without leaving stale
            // panels.
            Lines = new Dictionary<int, ChampionshipItemTeam>();
            RightElement = new RightElement(Panel.Q<VisualElement>("right"));
            content.Clear();
            // Teams with the highest reputation come first, so the line order matches the ranks
            // shown in the dropdowns.
            foreach (var item in championship.ChampionshipTeams.OrderByDescending(item => item.Team.Reputation))
            {
                Lines.Add(item.Id, new ChampionshipItemTeam(content, item)
                {
                    Selected = Select,
                    ReputationChange = (id, index) => ReputationChange(content, id, index)
                });
            }
            // Validation runs last because the team count check reads the Lines just rebuilt.
            foreach (var (key, element, message) in Validate())
            {
                element.SetError(key, message);
            }
        }
        
        /// <summary>
        /// Изменение репутации
        /// </summary>
        private void ReputationChange(VisualElement content, int id, int index)
        {
            var championshipTeam = new DisplayTeamChampionship(id);
            var championship = championshipTeam.Championship;
            var teams = championship.ChampionshipTeams;
            // Turns the chosen rank back into a reputation, the inverse of the dropdown formula in
            // ChampionshipItemTeam. With 10 teams and Multiplier 10, rank 1 gives 100 and rank 3
            // gives 80.
            var reputation = (teams.Count - (index - 1)) * Championship.Multiplier;
            // First throws unless some team holds exactly this value, so team reputations are
            // expected to sit on the steps count * Multiplier, ..., Multiplier.
            var item = teams.First(item => (int)item.Team.Reputation == reputation);
            // Swaps reputations. The other team takes the edited team's old value before that
            // value is overwritten on the next line; reversing the two lines would give both teams
            // the same reputation.
            item.Team.Reputation = championshipTeam.Team.Reputation;
            championshipTeam.Team.Reputation = new ParameterValue(reputation);
            // The list is rebuilt so the lines are sorted again and each dropdown shows the new
            // rank.
            Initialize(content, championship);
        }

        /// <summary>
        /// Удаление
        /// </summary>
        private void Remove(VisualElement content, DisplayChampionship championship)
        {
            if (!SelectedId.HasValue)
            {
                return;
            }

            // First throws if the selected entry is no longer in the shared list.
            var teamChampionship = ChampionshipTeams.First(item => item.Id == SelectedId.Value);
            ChampionshipTeams.RemoveAll(item => item.Id == SelectedId.Value);
            // Driver entries are matched on team, championship and year, so the same team's
            // entries in other championships or years stay.
            ChampionshipDrivers.RemoveAll(item => item.TeamId == teamChampionship.TeamId && item.ChampId == teamChampionship.ChampId && item.Year == teamChampionship.Year);
            // Staff contracts of the team are removed only for non-playable championships.
            if (!championship.Playable)
            {
                App.memory.StaffContracts.RemoveAll(item => item.TeamId == teamChampionship.TeamId);
            }
            // Clearing the selection makes a repeated Remove click return early.
            SelectedId = null;
            championship.FixReputation();
            Initialize(content, championship);
        }
        
        /// <summary>
        /// Добавление
        /// </summary>
        private void Add()
        {
            Popup.Show();
        }

        /// <summary>
        /// Выбор
        /// </summary>
        private void Select(int id)
        {
            SelectedId = id;
        }

        /// <summary>
        /// Валидация
        /// </summary>
        /// <returns></returns>
        public override List<Tuple<string, BaseElement, string>> Validate() => new()
        {
            new Tuple<string, BaseElement, string>
            (
                "TeamCount", RightElement,
                Championship.Playable && Lines.Count < 10 ? "There cannot be less than 10 teams in the championship" : null
            )
        };

        /// <summary>
        /// Сохранить
        /// </summary>
        public override void Save() { }
    }
}
