/*
 * Driver enums for team role, bonus kinds, offer status and opinion, and interfaces for offers and
 * their display.
 */
namespace Models.Person.Driver
{
    public enum DriverRole { FirstDriver, EqualDriver, SecondDriver, ReserveDriver }

    public enum BonusType { Win, Podium, PolePosition, Points, Championship }

    public enum OfferStatus { }

    public enum OpinionType { None }

    public interface IOffer
    {
    }

    public interface IDisplayOffer
    {
    }
}
