/*
 * Base type for game events that wait for a player decision. The title, description and two button
 * texts are looked up from phrase tables keyed by the event type's name. Subclasses override Type
 * and may override Date. The event removes itself from the in-memory event list once a decision is
 * made.
 */
using System.Collections.Generic;
using Helpers;
using Newtonsoft.Json;

namespace Models.GameEvents
{
    public class GameEvent
    {
        /// <summary>
        /// The base returns None, so its texts come from the None entries unless a subclass
        /// overrides this.
        /// </summary>
        public virtual GameEventType Type => GameEventType.None;
        public virtual Date Date { get { return App.memory.Date; } }
        public void OnMakeDecision()
        {
            // Removes this exact instance from App.memory.GameEvents, so the event stops being
            // pending after a decision.
            App.memory.GameEvents.Remove(this);
        }
        /// <summary>
        /// The text properties are JsonIgnore, so only the type is stored and the texts follow the
        /// current language.
        /// </summary>
        [JsonIgnore]
        public string Title => LangHelper.GetPhrase("GameEventsTitles", $"{Type}");
        [JsonIgnore]
        public string Description => LangHelper.GetPhrase("GameEventsDescriptions", $"{Type}");
        [JsonIgnore]
        public string FirstButton => LangHelper.GetPhrase("GameEventsFirstButton", $"{Type}");
        [JsonIgnore]
        public string FirstButtonDescription => LangHelper.GetPhrase("GameEventsFirstButtonDescription", $"{Type}");
        [JsonIgnore]
        public string SecondButton => LangHelper.GetPhrase("GameEventsSecondButton", $"{Type}");
        [JsonIgnore]
        public string SecondButtonDescription => LangHelper.GetPhrase("GameEventsSecondButtonDescription", $"{Type}");
    }
}
