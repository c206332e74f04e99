/*
 * Maps each in-game action to a Unity KeyCode, with the default bindings given as the property
 * initializer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSettings.HotKeysSettings
{
    public class HotKeysSetting
    {
        /// <summary>
        /// Looking up an action that has no entry in ActionKeys throws KeyNotFoundException, so new
        /// actions need a default binding.
        /// </summary>
        public enum Action { Continue, Forward, Back, RaceSpeedX1, RaceSpeedX2, RaceSpeedX3, RacePausePlay, RaceFullInfoPanel, RaceMiniMap }

        /// <summary>
        /// Keys are actions, so two actions may share one key: Continue and RacePausePlay both
        /// default to Space.
        /// </summary>
        public Dictionary<Action, KeyCode> ActionKeys { get; set; } = new Dictionary<Action, KeyCode>
        {
            {Action.Continue, KeyCode.Space},
            {Action.Forward, KeyCode.RightArrow},
            {Action.Back, KeyCode.LeftArrow},
            {Action.RaceSpeedX1, KeyCode.Alpha1},
            {Action.RaceSpeedX2, KeyCode.Alpha2},
            {Action.RaceSpeedX3, KeyCode.Alpha3},
            {Action.RacePausePlay, KeyCode.Space},
            {Action.RaceFullInfoPanel, KeyCode.LeftShift},
            {Action.RaceMiniMap, KeyCode.LeftControl}
        };
    }
}
