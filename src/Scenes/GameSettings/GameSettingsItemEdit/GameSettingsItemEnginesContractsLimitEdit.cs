/*
 * Builds the engine-contract-limit tab with one editable line per supplier rank: Top, Average and
 * Weak. Each line shows three integer limits read from the AIChoosingEngineSupplier conditions in
 * App.memory. On Save, the current value of every line and column is written back over the
 * matching condition entry.
 */
using System.Collections.Generic;
using ExtUI;
using Helpers;
using Models;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    public class GameSettingsItemEnginesContractsLimitEdit : GameSettingsItemBaseEdit
    {
        private static string Template => "GameSettings/tab-game-settings-engines-contracts-limit";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        
        private Dictionary<string, GameSettingsItemLineEnginesContractsLimitEdit> Items { get; set; } = new();
        
        public GameSettingsItemEnginesContractsLimitEdit(VisualElement root, VisualElement container)
        {
            Panel = TemplatePrefab.CloneTree();
            
            var lines = Panel.Q<VisualElement>("tab-settings-engines-contracts-limit-content");
            
            // Removes the template's placeholder rows before the real lines are added.
            lines.Clear();
            
            List<string> lineTypes = new()
            {
                "Top",
                "Average",
                "Weak"
            };
            
            foreach (var lineType in lineTypes)
            {
                var line = new GameSettingsItemLineEnginesContractsLimitEdit(root, lines, lineType);
                
                // Items is keyed by rank, so a repeated rank name would throw here.
                Items.Add(lineType, line);
            }
            
            container.Add(Panel);
        }

        public override void Save()
        {
            foreach (var (rank, value) in Items)
            {
                var dictionary = value.Value;
                
                foreach (var (column, newValue) in dictionary)
                {
                    // The rank and column strings are also the keys into Conditions. Each entry is
                    // replaced by a new ConditionValue with an empty Values collection.
                    Memory.Conditions["AIChoosingEngineSupplier"][rank][ConditionType.Values][column] = new ConditionValue()
                        { Value = newValue, Values = new() };
                }
            }
        }
    }
}
