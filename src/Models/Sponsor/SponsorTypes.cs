/*
 * Sponsor color type, Light or Dark, with matching interfaces.
 */
namespace Models.Sponsor
{
    public enum SponsorColorType { Light, Dark }

    public interface ILight
    {
    }

    public interface IDark
    {
    }
}
