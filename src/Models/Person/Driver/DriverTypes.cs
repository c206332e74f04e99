namespace Models.Person.Driver
{
    public enum DriverRole { FirstDriver, EqualDriver, SecondDriver, ReserveDriver }

    public enum BonusType { Win, Podium, PolePosition, Points, Championship }

    public enum OfferStatus { }

    public enum OpinionType { None }

    /// <summary>An offer of a contract (driver, staff, supplier).</summary>
    public interface IOffer
    {
    }

    /// <summary>An offer as the screens show it.</summary>
    public interface IDisplayOffer
    {
    }
}
