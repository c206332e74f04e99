using System.Collections.Generic;
using Models;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    /// <summary>
    /// Edits the points awarded for finishing positions 1 to 16 in each session.
    /// </summary>
    public class GameSettingsItemPointsSystemEdit : GameSettingsItemBaseEdit
    {
        
        private static string Template => "GameSettings/tab-game-settings-points-system";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        
        private Dictionary<int, GameSettingsItemLinePointsSystemEdit> Items { get; set; } = new();
        
        public GameSettingsItemPointsSystemEdit(VisualElement root, VisualElement container)
        {
            Panel = TemplatePrefab.CloneTree();
            
            var lines = Panel.Q<VisualElement>("tab-settings-points-system-content");
            
            lines.Clear();

            // Only positions 1 to 16 get rows. Entries for higher positions in the stored tables
            // are never read or changed here.
            for (int i = 0; i < 16; i++)
            {
                var position = i + 1;
                
                var line = new GameSettingsItemLinePointsSystemEdit(root, lines, position);
                
                Items.Add(position, line);
            }
            
            container.Add(Panel);
        }

        public override void Save()
        {
            foreach (var (position, value) in Items)
            {
                var dictionary = value.Value;
                
                foreach (var (column, newValue) in dictionary)
                {
                    if (column != "BestLap")
                    {
                        // A missing position is created, so after saving every table holds all 16
                        // positions, including those left at 0.
                        if (!Memory.PointsSystem[column].Positions.ContainsKey($"{position}"))
                        {
                            Memory.PointsSystem[column].Positions.Add($"{position}", 0);
                        }
                    
                        Memory.PointsSystem[column].Positions[$"{position}"] = newValue;
                    }
                    else
                    {
                        // Best lap points live in the Race system's Bestlap map, under the same
                        // string position key.
                        if (!Memory.PointsSystem["Race"].Bestlap.ContainsKey($"{position}"))
                        {
                            Memory.PointsSystem["Race"].Bestlap.Add($"{position}", 0);
                        }
                    
                        Memory.PointsSystem["Race"].Bestlap[$"{position}"] = newValue;
                    }

                }
            }
        }
    }
}
