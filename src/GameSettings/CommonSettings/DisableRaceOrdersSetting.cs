/*
 * Stores a serialized enum choice, with a JSON-ignored int view that casts without range checks.
 */
namespace GameSettings.CommonSettings
{
    public class DisableRaceOrdersSetting
    {
        [Newtonsoft.Json.JsonIgnore]
        public int Value { get => (int)CurrentValue; set => CurrentValue = (DisableRaceOrders)value; }

        public DisableRaceOrders CurrentValue { get; set; }
    }
}
