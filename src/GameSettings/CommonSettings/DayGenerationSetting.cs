/*
 * Stores the day-generation interval as a serialized enum, with an unchecked int cast view.
 */
namespace GameSettings.CommonSettings
{
    public class DayGenerationSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Interval { get => (int)CurrentInterval; set => CurrentInterval = (DayGenerationInterval)value; }

        public DayGenerationInterval CurrentInterval { get; set; }
    }
}
