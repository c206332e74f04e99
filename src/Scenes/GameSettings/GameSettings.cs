/*
 * Hosts the game-settings editor and keeps a clone of App.memory in the shared
 * LeftMenu.CurrentMemory as an undo snapshot. Cancel puts a clone of that snapshot back into
 * App.memory, and Save just drops it. The constructor subscribes its own handlers first, so they
 * run before any handlers added later.
 */
using System;
using ExtUI;
using Models;
using Scenes.GameSettings.GameSettingsItemEdit;
using UnityEngine.UIElements;

namespace Scenes.GameSettings
{
    public class GameSettings
    {
        private static Memory CurrentMemory
        {
            get => Scenes.LeftMenu.LeftMenu.CurrentMemory;
            set => Scenes.LeftMenu.LeftMenu.CurrentMemory = value;
        }

        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        public GameSettings(VisualElement root, VisualElement element)
        {
            CancelClicked += CancelEvent;
            SaveClicked += SaveEvent;

            CurrentMemory = App.memory.Clone();

            element.Clear();

            GameSettingsItemEdit.GameSettingsItemEdit gameSettingsItemEdit = new(root, element);

            gameSettingsItemEdit.CancelClicked += () => CancelClicked?.Invoke();
            gameSettingsItemEdit.SaveClicked += () => SaveClicked?.Invoke();
        }

        private void CancelEvent()
        {
            // With no snapshot, as after a save or an earlier cancel, there is nothing to restore.
            if (CurrentMemory == null) return;

            App.memory = CurrentMemory.Clone();

            CurrentMemory = null;
        }

        private void SaveEvent()
        {
            CurrentMemory = null;
        }
    }
}
