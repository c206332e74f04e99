using System.Collections.Generic;
using Models;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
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
            foreach (var (key, value) in Items)
            {
                var position = key;
                var dictionary = value.Value;
                
                foreach (var (column, val) in dictionary)
                {
                    var columnValue = column;
                    
                    var newValue = val;

                    if (columnValue != "BestLap")
                    {
                        if (!Memory.PointsSystem[columnValue].Positions.ContainsKey($"{position}"))
                        {
                            Memory.PointsSystem[columnValue].Positions.Add($"{position}", 0);
                        }
                    
                        Memory.PointsSystem[columnValue].Positions[$"{position}"] = newValue;
                    }
                    else
                    {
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
