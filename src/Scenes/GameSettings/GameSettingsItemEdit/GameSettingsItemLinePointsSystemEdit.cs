/*
 * Builds one row of the points-system table for a single finishing position. The row has a
 * translated label with the position number and four integer inputs: Practice, Qualify, Race and
 * BestLap. Each input is bound to the template's field of the same name and seeded from
 * Memory.PointsSystem. Value reports the inputs' current values by column, leaving the write-back
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    public class GameSettingsItemLinePointsSystemEdit
    {
        private static string Template => "GameSettings/line-game-settings-points-system";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        
        private VisualElement Panel { get; set; }
        
        private enum TranslateElements
        {
            Position
        }

        private readonly Func<string, string> translate =
            item => LangHelper.GetPhrase("GameSettingsPointSystemEdit", item).LineBreaks();
        
        private Dictionary<string, IntegerInputElement> Elements { get; set; } = new();
        
        public GameSettingsItemLinePointsSystemEdit
            (VisualElement root, VisualElement container, int position)
        {
            Panel = TemplatePrefab.CloneTree();

            var label = Panel.Q<Label>("line-label-input-value");

            label.text = translate($"{TranslateElements.Position}").Format(new Dictionary<string, object>()
            {
                { "Position", position }
            });
            
            var keys = new List<string>()
            {
                "Practice",
                "Qualify",
                "Race",
                "BestLap"
            };
            
            foreach (var key in keys)
            {
                // BestLap has no entry of its own in PointsSystem. Its points come from the Race
                // entry's Bestlap map, while the other keys use their session's Positions map.
                var points = key != "BestLap" ? Memory.PointsSystem[key].Positions : Memory.PointsSystem["Race"].Bestlap;
                
                // Points are keyed by the position as a string, for example "3". A position with
                // no entry shows 0.
                var input =
                    new IntegerInputElement(Panel, Panel.Q<IntegerField>(key))
                    {
                        MinValue = 0,
                        MaxValue = int.MaxValue,
                        Value = points.TryGetValue($"{position}", out var value) ? value : 0
                    };
                
                Elements.Add(key, input);
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Builds a new dictionary on every read, mapping each of the four column names to its
        /// input's current value.
        /// </summary>
        public Dictionary<string, int> Value =>
            Elements.Select(item => new Tuple<string, int>(item.Key, item.Value.Value))
                .ToDictionary(item => item.Item1, item => item.Item2);
    }
}
