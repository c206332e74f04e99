/*
 * Stores the auto-save count and interval as serialized enums; the JSON-ignored int properties
 * cast straight to and from them, so no range check applies.
 */
namespace GameSettings.CommonSettings
{
    public class AutoSaveSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Count { get => (int)CurrentCount; set => CurrentCount = (AutoSaveCount)value; }

        [Newtonsoft.Json.JsonIgnore]
        public int Interval { get => (int)CurrentInterval; set => CurrentInterval = (AutoSaveInterval)value; }

        public AutoSaveCount CurrentCount { get; set; }

        public AutoSaveInterval CurrentInterval { get; set; }
    }
}
