/*
 * Tracks a spending allowance: a percentage of a balance, minus what has been spent. Converting to
 * int gives the amount left, and + and - return new instances that lower or raise Spent while
 * leaving the original unchanged.
 */
using Newtonsoft.Json;

namespace Models.Team
{
    public class PermittedExpenses
    {
        public int Balance { get; set; }

        public int Percentage { get; set; }

        public int Spent { get; set; }

        [JsonIgnore]
        private int Value => (Balance / 100) * Percentage;

        public PermittedExpenses() { }

        public PermittedExpenses(int value, int percentage)
        {
            Balance = value;
            Percentage = percentage;
        }

        /// <summary>
        /// The result can be negative once Spent exceeds Value. For example, a balance of 1000 at
        /// 20 percent with 50 spent leaves 150.
        /// </summary>
        public static implicit operator int(PermittedExpenses source) => source.Value - source.Spent;
        /// <summary>
        /// Adding gives an amount back by lowering Spent, while subtracting spends it by raising
        /// Spent; both keep Balance and Percentage.
        /// </summary>
        public static PermittedExpenses operator +(PermittedExpenses source, int value)
        {
            return new PermittedExpenses
            {
                Balance = source.Balance,
                Percentage = source.Percentage,
                Spent = source.Spent - value
            };
        }
        public static PermittedExpenses operator -(PermittedExpenses source, int value)
        {
            return new PermittedExpenses
            {
                Balance = source.Balance,
                Percentage = source.Percentage,
                Spent = source.Spent + value
            };
        }
    }
}
