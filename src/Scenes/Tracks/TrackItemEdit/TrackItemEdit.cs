/*
 * Builds the track edit screen. It creates one tab per TabTypes value inside a TabContainer, then
 * adds bottom save and cancel buttons. On save, every tab's validation results are pushed onto
 * their elements. Only if all messages are blank is Save called on each tab and SaveClicked
 * raised. Cancel only forwards to CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Weekend;
using Scenes.Elements;
using Scenes.Elements.Tab;
using UnityEngine.UIElements;

namespace Scenes.Tracks.TrackItemEdit
{
    public class TrackItemEdit
    {
        private enum TabTypes
        {
            General,
        }

        private readonly Func<string, string> translate = (item) => $"TracksEdit".GetPhrase(item).LineBreaks();
        
        public Action CancelClicked { get; set; }
        public Action SaveClicked { get; set; }

        public TrackItemEdit(VisualElement root, VisualElement container, DisplayTrack track)
        {
            // Each TabTypes value needs a matching switch arm below, otherwise the default arm
            // throws.
            IEnumerable<TabTypes> types = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
            
            TabContainer tabContainer = new TabContainer(container);
            
            List<TrackItemBaseEdit> tabs = new List<TrackItemBaseEdit>();
            foreach (TabTypes type in types)
            {
                TrackItemBaseEdit edit = type switch
                {
                    TabTypes.General => new TrackItemGeneralEdit(root, container, track),
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                tabs.Add(edit);
                edit.Panel.TranslateUIToolkitText();
                tabContainer.AddTab(translate($"{type}"), edit.Panel);
            }

            TabBottomButtons buttons = new TabBottomButtons(container);
            buttons.SaveClicked += () =>
            {
                // Every tab is validated before any tab saves, so a failure in one tab leaves all
                // tabs unsaved.
                List<Tuple<string, BaseElement, string>> errors = tabs.SelectMany(item => item.Validate()).ToList();
                foreach (Tuple<string, BaseElement, string> tuple in errors)
                {
                    tuple.Deconstruct(out string key, out BaseElement element, out string message);
                    // Passing entries include a null message, and they are passed to SetError as
                    // well.
                    element.SetError(key, message);
                }

                // An entry counts as passing when its message is null or whitespace. A single
                // failing entry stops the save.
                bool isValid = errors.All(item => string.IsNullOrWhiteSpace(item.Item3));
                if (!isValid) return;
                
                foreach (TrackItemBaseEdit tab in tabs)
                {
                    tab.Save();
                }
                
                SaveClicked?.Invoke();
            };
            buttons.CancelClicked += () =>
            {
                CancelClicked?.Invoke();
            };
        }
    }
}
