namespace Scenes.Elements
{
    /// <summary>An element of an edit tab that can show a validation error.</summary>
    public abstract class BaseElement
    {
        public abstract void SetError(string key, string message);

        public abstract void EnableInClassList(string className, bool enable);
    }
}
