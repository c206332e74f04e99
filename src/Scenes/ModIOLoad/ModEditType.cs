/*
 * An empty enum that declares no named values.
 */
namespace Scenes.ModIOLoad
{
    public enum ModEditType { }
}
