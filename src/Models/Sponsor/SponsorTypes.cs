namespace Models.Sponsor
{
    public enum SponsorColorType { Light, Dark }

    /// <summary>Marks the logo for a light background.</summary>
    public interface ILight
    {
    }

    /// <summary>Marks the logo for a dark background.</summary>
    public interface IDark
    {
    }
}
