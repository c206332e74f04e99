using UnityEngine.UIElements;

namespace Scenes.Elements
{
    /// <summary>A message popup that asks to confirm an action: Save closes it and runs SaveClick, Cancel only closes it.</summary>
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
