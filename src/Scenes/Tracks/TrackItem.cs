/*
 * Renders one track row into the given container. The row shows the country, four numeric ratings,
 * striping and an edit button that raises Clicked. All the work happens in the constructor, which
 * adds the finished panel to the container as its last step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tracks
{
    public class TrackItem
    {
        private VisualTreeAsset _templatePrefab;
        private static string Template => "Tracks/line-tracks-list";
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        private VisualElement Panel { get; set; }
        
        public Action Clicked { get; set; }

        public TrackItem(VisualElement container, DisplayTrack track, int index)
        {
            Panel = TemplatePrefab.CloneTree();
            
            Panel.Q<Label>("line-tracks-list-value-1").text = track.Country;
            // The order here must match label columns 2 to 5: overtake difficulty, tyre wear, rain
            // possibility, fuel consumption.
            List<int> values = new List<int> {Convert.ToInt32(track.OvertakeDifficulty), Convert.ToInt32(track.TyreWear), Convert.ToInt32(track.RainPossibility), Convert.ToInt32(track.FuelConsumption)};
            // Range(2, 4) yields 2 to 5, and the select's second argument is the zero-based
            // position. So "line-tracks-list-value-2" pairs with values[0] and
            // "line-tracks-list-value-5" pairs with values[3].
            List<Tuple<int, Label>> tupleList =
                Enumerable.Range(2, values.Count).Select((item, key) => new Tuple<int, Label>(key, Panel.Q<Label>($"line-tracks-list-value-{item}"))).ToList();
            foreach (Tuple<int, Label> tuple in tupleList)
            {
                tuple.Deconstruct(out int key, out Label label);
                int value = values[key];
                label.text = $"{value}";
            }
            
            Panel.Q<Button>("EditButton").clicked += () =>
            {
                Clicked?.Invoke();
            };
            
            // Only odd positions get the dark background, e.g. rows 1, 3 and 5.
            if (index % 2 != 0)
            {
                Panel.AddToClassList("bg-color-dark");
            }

            Panel.TranslateUIToolkitText();
            container.Add(Panel);
        }
    }
}
