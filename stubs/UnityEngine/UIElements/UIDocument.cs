// Stand-in for the Unity engine (UnityEngine.UIElements): UIDocument, the component whose root element is shown in a panel.
namespace UnityEngine.UIElements
{
    /// <summary>Holds the root element of a UI; the root is in a panel, so its elements get DetachFromPanelEvent
    /// when they are removed.</summary>
    public class UIDocument : MonoBehaviour
    {
        public UIDocument()
        {
            rootVisualElement = new TemplateContainer();
            rootVisualElement.SetPanel(new Panel(rootVisualElement));
        }

        public VisualElement rootVisualElement { get; }
    }
}
