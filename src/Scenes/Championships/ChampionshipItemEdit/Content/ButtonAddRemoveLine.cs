/*
 * Wires a panel's AddButton and RemoveButton to two settable actions.
 */
using System;
using UnityEngine.UIElements;

namespace Scenes.Championships.ChampionshipItemEdit.Content
{
    public class ButtonAddRemoveLine
    {
        private VisualElement Panel { get; set; }

        public Action AddClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public ButtonAddRemoveLine(VisualElement container, VisualElement panel)
        {
            Panel = panel;
            // The actions are read at click time, so they can be set after construction; an unset
            // one does nothing.
            Panel.Q<Button>("AddButton").clicked += () => AddClicked?.Invoke();
            Panel.Q<Button>("RemoveButton").clicked += () => RemoveClicked?.Invoke();
        }
    }
}
