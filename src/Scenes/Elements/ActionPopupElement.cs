/*
 * Extends the message popup with a visible cancel button whose click removes the popup overlay
 * from root; the button's label is exposed as CancelButtonText.
 */
using UnityEngine.UIElements;

namespace Scenes.Elements
{
    public class ActionPopupElement : MessagePopupElement
    {
        public string CancelButtonText
        {
            get => CancelButton.text;
            set => CancelButton.text = value;
        }

        public ActionPopupElement(VisualElement root) : base(root)
        {
            CancelButton.RemoveFromClassList("hide__display");
            CancelButton.RegisterCallback<ClickEvent>(_ => root.Remove(Overlay));
        }
    }
}
