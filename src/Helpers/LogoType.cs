/*
 * A logo type enum with one value, Hl, carried by engine logo resources.
 */
namespace Helpers
{
    public enum LogoType { Hl }
}
