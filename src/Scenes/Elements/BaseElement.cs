/*
 * Common contract for form lines that can show a validation message and toggle CSS classes.
 */
namespace Scenes.Elements
{
    public abstract class BaseElement
    {
        public abstract void SetError(string key, string message);

        public abstract void EnableInClassList(string className, bool enable);
    }
}
