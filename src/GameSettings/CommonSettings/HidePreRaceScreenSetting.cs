/*
 * Keeps the serialized enum choice; any int given to Value is cast into the enum unchecked.
 */
namespace GameSettings.CommonSettings
{
    public class HidePreRaceScreenSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Value { get => (int)CurrentValue;  set => CurrentValue = (HidePreRaceScreen)value; }

        public HidePreRaceScreen CurrentValue { get; set; }
    }
}
