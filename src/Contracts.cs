/*
 * Contract shapes: contracts expose an id, and tyre contracts map year keys to lists of week
 * intervals.
 */
using System.Collections.Generic;

public interface IContract
{
    int Id { get; }
}

public interface ITyreContract
{
    Dictionary<int, List<WeekInterval>> Years { get; }
}

public enum ContractStatus { }

public class WeekInterval
{
    public int StartWeek { get; set; }
    public int EndWeek { get; set; }
}
