// Stand-in for the Unity engine (UnityEngine.UI): the uGUI components Image and Text, as plain state.
namespace UnityEngine.UI
{
    /// <summary>Shows a sprite tinted with a colour.</summary>
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>Shows a text.</summary>
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
