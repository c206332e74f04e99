/*
 * Declares five race order classes, for costs, orders, costs by bonus type, team orders and their
 * bonuses; none declares members.
 */
namespace Assets.Models.RaceGen
{
    public class RaceOrdersCost
    {
    }

    public class RaceOrder
    {
    }

    public class RaceOrderCostByBonusType
    {
    }

    public class RaceTeamOrder
    {
    }

    public class RaceTeamOrderBonus
    {
    }
}
