/*
 * Builds one row of the engine-contract-limit tab for a single rank. The row's label is the
 * translated Rank phrase with the rank name filled in. It has one integer input each for Client,
 * Partner and Work, and each input is bound to the template's IntegerField of the same name. The
 * inputs are seeded from the rank's values in App.memory's AIChoosingEngineSupplier conditions.
 * Value reports what the inputs hold when it is read, and the tab's Save writes that back.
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
    public class GameSettingsItemLineEnginesContractsLimitEdit
    {
        private static string Template => "GameSettings/line-game-settings-engines-contracts-limit";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        
        private VisualElement Panel { get; set; }
        
        private enum TranslateElements
        {
            Rank
        }

        private readonly Func<string, string> translate =
            item => LangHelper.GetPhrase("GameSettingsEnginesLimitsEdit", item).LineBreaks();
        
        private Dictionary<string, IntegerInputElement> Elements { get; set; } = new();
        
        public GameSettingsItemLineEnginesContractsLimitEdit
            (VisualElement root, VisualElement container, string rank)
        {
            Panel = TemplatePrefab.CloneTree();

            var label = Panel.Q<Label>("line-label-input-value");

            // Fills the Rank placeholder in the translated phrase, for example with "Top".
            label.text = translate($"{TranslateElements.Rank}").Format(new Dictionary<string, object>()
            {
                { "Rank", rank }
            });
            
            var keys = new List<string>()
            {
                "Client",
                "Partner",
                "Work"
            };
            
            foreach (var key in keys)
            {
                // The stored condition is read as a double and converted with Convert.ToInt32,
                // which rounds to the nearest integer and sends halves to the even one: 2.5
                // becomes 2 and 3.5 becomes 4. Inputs accept only values from 0 upward.
                var input =
                    new IntegerInputElement(Panel, Panel.Q<IntegerField>(key))
                    {
                        MinValue = 0,
                        MaxValue = int.MaxValue,
                        Value = Convert.ToInt32((double)Memory.Conditions["AIChoosingEngineSupplier"][rank][ConditionType.Values][key])
                    };
                
                Elements.Add(key, input);
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Builds a new dictionary on every read, mapping each column name to its input's current
        /// integer.
        /// </summary>
        public Dictionary<string, int> Value =>
            Elements.Select(item => new Tuple<string, int>(item.Key, item.Value.Value))
                .ToDictionary(item => item.Item1, item => item.Item2);
    }
}
