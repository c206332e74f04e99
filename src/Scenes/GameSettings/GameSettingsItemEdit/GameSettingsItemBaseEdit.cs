/*
 * Base for a settings tab, which exposes its panel and writes its inputs back in Save.
 */
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    public abstract class GameSettingsItemBaseEdit
    {
        public VisualElement Panel { get; protected set; }
        
        public abstract void Save();
    }
}
