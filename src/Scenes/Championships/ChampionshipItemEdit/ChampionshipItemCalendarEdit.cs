using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.RaceEvent;
using Models.Weekend;
using Scenes.Championships.ChampionshipItemEdit.Content;
using Scenes.Championships.ChampionshipItemEdit.Popups;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit
{
    public abstract class ChampionshipItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        
        public abstract List<Tuple<string, BaseElement, string>> Validate();
        
        public abstract void Save();
    }
    
    public class ChampionshipItemCalendarEdit : ChampionshipItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Championships/tab-championship-additional";
        
        private VisualTreeAsset TemplatePrefab  => templatePrefab ?? (templatePrefab  = Resources.Load<VisualTreeAsset>(Template));

        private ChampionshipItemCalendarRaceWeekendPopup Popup { get; set; }
        private static Memory Memory => App.memory;
        
        private static List<RaceEvent> Events => Memory.RaceEvents;

        private DisplayChampionship Championship { get; set; }
        private VisualElement Header { get; set; }
        private Dictionary<int, ChampionshipItemCalendarRaceWeekend> Lines { get; set; }
        
        private RightElement RightElement { get; set; }

        private ButtonAddRemoveLine ButtonAddRemoveLine{ get; set; }
        private int? SelectedId{ get; set; }
        
        
        public ChampionshipItemCalendarEdit(VisualElement root, VisualElement container, DisplayChampionship championship)
        {
            Panel = TemplatePrefab.CloneTree();
            Championship = championship;

            Header = Panel.Q<VisualElement>("main-screen-content-heading");
            Header.AddToClassList("hide__display");
            
            Lines = new Dictionary<int, ChampionshipItemCalendarRaceWeekend>();
            
            RightElement = new RightElement(Panel.Q<VisualElement>("right"));

            var content = Panel.Q<VisualElement>("tab-championship-additional-scroll");
            
            ButtonAddRemoveLine = new ButtonAddRemoveLine(container, Panel.Q<VisualElement>("template-button-add-remove-line"));
            ButtonAddRemoveLine.RemoveClicked += Remove;
            ButtonAddRemoveLine.AddClicked += () => Add(root, content, championship);
            
            // Panels are created in date order; the insertion position computed in Add relies on
            // the list already being sorted.
            foreach (var session in Championship.Events.OrderBy(item => item.Date).ToList())
            {
                Lines.Add(session.Id, new ChampionshipItemCalendarRaceWeekend(content, session));
                Lines[session.Id].Selected += Select;
            }

            container.Add(Panel);
        }

        private void Remove()
        {
            if (SelectedId == null)
                return;

            var line = Lines[SelectedId.Value];
            
            line.Panel.parent.Remove(line.Panel);

            Events.RemoveAll(item => item.Id == SelectedId.Value);
            Lines.Remove(SelectedId.Value);
            // Clearing the selection makes a repeated Remove click return early instead of looking
            // up a key that is gone.
            SelectedId = null;
            
            // A removal can drop a count below its limit, so the errors are refreshed at once.
            foreach (var (key, element, message) in Validate())
            {
                element.SetError(key, message);
            }
        }

        private void Add(VisualElement root, VisualElement content, DisplayChampionship championship)
        {
            var weeks = Enumerable.Range(1, Date.WeekCount);
            var weeksBusy = Championship.Events.Select(item => item.Date.Week).ToList();

            // When every week from 1 to Date.WeekCount is already taken by an event of this
            // championship, the popup is not opened.
            if (!weeks.Except(weeksBusy).Any())
                return;
            
            Popup = new ChampionshipItemCalendarRaceWeekendPopup(root, Panel.Q<VisualElement>("popup-window__calendar"), championship);
            Popup.SaveButtonClicked += (trackId, week, type) =>
            {
                var track = new DisplayTrack(trackId);
                
                // The id is read before the event is added; the display object, the line and the
                // Lines key below all use it.
                var id = Memory.RaceEvents.GetId();
                Memory.RaceEvents.AddWithAutoId(new RaceEvent()
                {
                    ChampionshipId = championship.Id,
                    Name = track.Country,
                    Type = (RaceEventType)type,
                    TrackId = trackId,
                    Laps = track.Laps,
                    Date = new Date(){ Week = week, Year = App.memory.Date.Year},
                });
                
                var evt = new DisplayRaceEvent(id);

                // Finds the earliest later event of this championship that already has a line. The
                // new panel is inserted before that panel so the list stays in date order. The new
                // event itself is excluded. With no later event the index is null and the panel is
                // appended.
                var item = Events.OrderBy(item => item.Date).FirstOrDefault(item => item.Id != id && item.ChampionshipId == championship.Id && item.Date > evt.Date && Lines.ContainsKey(item.Id));
            
                Lines.Add(id, new ChampionshipItemCalendarRaceWeekend(content, evt, item != null ? content.IndexOf(Lines[item.Id].Panel) : null));
                Lines[id].Selected += Select;
                
                foreach (var (key, element, message) in Validate())
                {
                    element.SetError(key, message);
                }
            };
            
            Popup.Show();
        }

        private void Select(int id)
        {
            SelectedId = id;
        }
        
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            // Counts come from the shared event list filtered by championship, so adds and
            // removals made in this tab count before Save. A null message means the check passes:
            // at least 3 test sessions and at least 16 races.
            var events = Events.Where(item => item.ChampionshipId == Championship.Id).ToList();
            
            return new List<Tuple<string, BaseElement, string>>()
            {
                new Tuple<string, BaseElement, string>("TestCount", RightElement, events.Count(item => item.Type == RaceEventType.Test) >= 3 ? null : "There cannot be less than 3 test sessions in the championship"), 
                new Tuple<string, BaseElement, string>("RaceCount", RightElement, events.Count(item => item.Type == RaceEventType.Race) >= 16 ? null : "There cannot be less than 16 racing sessions in the championship")
            };
        }

        public override void Save()
        {
        }
    }
}
