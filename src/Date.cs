/*
 * Holds a year-and-week pair that maps to one week ordinal, Year times 52 plus Week. Adding,
 * subtracting, comparing and range checks work on that integer, and the int conversion turns
 * results back into a Date. Strings convert through deserialization, and ToString serializes.
 */
using System;
using ExtUI;

public class Date : IComparable<Date>, ICloneable
{
    public int Year { get; set; }
    public int Week { get; set; }

    public Date() { }

    /// <summary>
    /// Weeks run from 1 to 52, so a zero remainder belongs to the previous year: 104 gives Year 2,
    /// Week 0, which becomes Year 1, Week 52, while 105 gives Year 2, Week 1.
    /// </summary>
    Date(int value)
    {
        Year = value / WeekCount;
        Week = value % WeekCount;
        if (Week != 0) return;
        Year -= 1;
        Week = WeekCount;
    }

    public Date(DateTime value)
    {
        Year = value.Year;
        Week = value.GetWeekOfYear();
    }

    public Date AddWeeks(double week) => Convert.ToInt32(this) + Convert.ToInt32(week);
    /// <summary>
    /// Years are turned into weeks before adding, so 1.5 years adds 78 weeks.
    /// </summary>
    public Date AddYears(double year) => Convert.ToInt32(this) + Convert.ToInt32(year * WeekCount);
    public bool IsBetween(Date start, Date end, bool inclusive) => Convert.ToInt32(this).IsBetween(start, end, inclusive);

    public static int WeekCount => 52;
    public static Date operator +(Date one, Date two) => Convert.ToInt32(one) + Convert.ToInt32(two);
    public static Date operator -(Date one, Date two) => Convert.ToInt32(one) - Convert.ToInt32(two);
    public static implicit operator Date(int value) => new Date(value);
    public static implicit operator Date(string value) => value.DeserializeObject<Date>();

    public static implicit operator int(Date source) => source.Year * WeekCount + source.Week;
    /// <summary>
    /// Two null operands compare equal, and a null left operand against a non-null right is
    /// unequal.
    /// </summary>
    public static bool operator ==(Date one, Date two) => one?.Equals(two) ?? two is null;
    public static bool operator !=(Date one, Date two) => !(one == two);

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType() && Equals((Date)obj);
    }

    private bool Equals(Date other) => !(other is null) && Year == other.Year && Week == other.Week;
    public override int GetHashCode() => unchecked(Year * 397 ^ Week);
    public override string ToString() => this.SerializeObject();
    public int CompareTo(Date date) => date is null ? 1 : Convert.ToInt32(this).CompareTo(date);
    public object Clone() => new Date { Year = Year, Week = Week };
}
