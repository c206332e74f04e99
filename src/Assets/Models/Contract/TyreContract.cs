/*
 * Plain data holder for a tyre contract: ids, status, cost, and two int-keyed maps, one to
 * WeekInterval lists and one to int lists.
 */
using System.Collections.Generic;

namespace Assets.Models.Contract
{
    internal class TyreContract : IContract, ITyreContract
    {
        public int Id { get; set; }
        public Dictionary<int, List<WeekInterval>> Years { get; set; }
        public Dictionary<int, List<int>> Weeks { get; set; }
        public ContractStatus Status { get; set; }
        public int SignatoryId { get; set; }
        public int TeamId { get; set; }
        public int Cost { get; set; }
    }
}
