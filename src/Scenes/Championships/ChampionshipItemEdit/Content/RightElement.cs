/*
 * A panel-backed element that clears its panel and shows errors by key, each key getting one
 * ErrorElement placed in the panel.
 */
using System.Collections.Generic;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit.Content
{
    public class RightElement : BaseElement
    {
        private VisualElement Panel { get; set; }
        private Dictionary<string, ErrorElement> Errors { get; } = new Dictionary<string, ErrorElement>();

        public RightElement(VisualElement panel)
        {
            Panel = panel;
            Panel.Clear();
        }

        public override void EnableInClassList(string className, bool enable)
        {
            // Class changes go to the panel itself.
            Panel.EnableInClassList(className, enable);
        }

        public override void SetError(string key, string message)
        {
            // The first error for a key creates its ErrorElement; later errors for the same key
            // reuse it.
            if (!Errors.ContainsKey(key))
                Errors.Add(key, new ErrorElement(Panel));
            Errors[key].SetError(key, message);
        }
    }
}
