/*
 * Builds the tabbed settings editor with one tab per TabTypes value, in enum order. Each tab's
 * panel is translated and then added to a TabContainer under a title looked up by the enum name.
 * The tabs only read memory while they are built. Save calls Save on every tab in creation order
 * and then raises SaveClicked, so the edits reach App.memory before any save listener runs. Cancel
 * only raises CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Scenes.Elements.Tab;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    public class GameSettingsItemEdit
    {
        private enum TabTypes
        {
            General,
            PointsSystem,
            EnginesContractLimit,
        }
        
        public Action CancelClicked { get; set; }
        
        public Action SaveClicked { get; set; }
        
        private readonly Func<string,string> translate = item => LangHelper.GetPhrase("GameSettingsEdit", item).LineBreaks();
        
        public GameSettingsItemEdit(VisualElement root, VisualElement container)
        {
            var types = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();

            var tabContainer = new TabContainer(container);
            
            var tabs = new List<GameSettingsItemBaseEdit>();
            
            foreach (var type in types)
            {
                // A TabTypes value without a case here throws at construction.
                GameSettingsItemBaseEdit item = type switch
                {
                    TabTypes.General => new GameSettingsItemGeneralEdit(root, container),
                    TabTypes.PointsSystem => new GameSettingsItemPointsSystemEdit(root, container),
                    TabTypes.EnginesContractLimit => new GameSettingsItemEnginesContractsLimitEdit(root, container),
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                tabs.Add(item);
                
                item.Panel.TranslateUIToolkitText();
                
                // The title key is the enum name, for example "PointsSystem".
                tabContainer.AddTab(translate($"{type}"), item.Panel);
            }

            var tabBottomButtons = new TabBottomButtons(container);
            
            tabBottomButtons.SaveClicked += () =>
            {
                foreach (var tab in tabs)
                {
                    tab.Save();
                }
                
                SaveClicked?.Invoke();
            };
            
            tabBottomButtons.CancelClicked += () => CancelClicked?.Invoke();
        }
    }
}
