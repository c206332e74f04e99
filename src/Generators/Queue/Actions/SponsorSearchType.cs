/*
 * Sponsor search scope: current season, next season or two seasons.
 */
namespace Generators.Queue.Actions
{
    public enum SponsorSearchType { CurrentSeason, NextSeason, TwoSeason }
}
