// Stand-in for the Unity engine (TMPro, TextMesh Pro): the text and input-field components, as plain state.
using UnityEngine;

namespace TMPro
{
    /// <summary>Shows a text.</summary>
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    /// <summary>A text input field.</summary>
    public class TMP_InputField : MonoBehaviour
    {
        /// <summary>
        /// Setting text here fires no onValueChanged, unlike TMP_InputField.
        /// </summary>
        public string text { get; set; } = "";
    }
}
