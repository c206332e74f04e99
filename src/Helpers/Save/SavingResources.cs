/*
 * Image resources stored in a save: logos per supplier kind, team and sponsor logos, avatars,
 * flags and tracks, each list starting empty. Every entry carries a SerializeTexture, whose PNG
 * bytes are what gets serialized, and some kinds add fields of their own.
 */
using System.Collections.Generic;

namespace Helpers.Save
{
    public enum SavingType { }

    public class SavingResources
    {
        public List<SupplierLogoResource> BrakesLogos { get; set; } = new List<SupplierLogoResource>();
        public List<EngineLogoResource> EngineLogos { get; set; } = new List<EngineLogoResource>();
        public List<SupplierLogoResource> GearboxesLogos { get; set; } = new List<SupplierLogoResource>();
        public List<SupplierLogoResource> HydraulicsLogos { get; set; } = new List<SupplierLogoResource>();
        public List<SupplierLogoResource> SuspensionsLogos { get; set; } = new List<SupplierLogoResource>();
        public List<SupplierLogoResource> TyreLogos { get; set; } = new List<SupplierLogoResource>();
        public List<TeamLogoResource> TeamsLogos { get; set; } = new List<TeamLogoResource>();
        public List<SponsorLogoResource> SponsorsLogos { get; set; } = new List<SponsorLogoResource>();
        public List<ImageResource> DriversAvatars { get; set; } = new List<ImageResource>();
        public List<ImageResource> StaffsAvatars { get; set; } = new List<ImageResource>();
        public List<ImageResource> ManagersAvatars { get; set; } = new List<ImageResource>();
        public List<FlagResource> Flags { get; set; } = new List<FlagResource>();
        public List<ImageResource> Tracks { get; set; } = new List<ImageResource>();
    }

    /// <summary>
    /// Pairs a texture with an integer ExternalId.
    /// </summary>
    public class ImageResource
    {
        public int ExternalId { get; set; }
        public SerializeTexture Texture { get; set; }
    }

    /// <summary>
    /// Flags are matched by Code, as DisplayNation.Flag does, not by an id.
    /// </summary>
    public class FlagResource
    {
        public string Code { get; set; }
        public SerializeTexture Texture { get; set; }
    }

    public class SupplierLogoResource : ImageResource
    {
    }

    /// <summary>
    /// Engine logos add their LogoType.
    /// </summary>
    public class EngineLogoResource : ImageResource
    {
        public LogoType LogoType { get; set; }
    }

    /// <summary>
    /// Team logos add their width, height and a Colored flag.
    /// </summary>
    public class TeamLogoResource : ImageResource
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Colored { get; set; }
    }

    /// <summary>
    /// Sponsor logos add a Type string.
    /// </summary>
    public class SponsorLogoResource : ImageResource
    {
        public string Type { get; set; }
    }
}
