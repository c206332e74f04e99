using System;
using System.IO;
using System.Linq;
using ExtUI;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;

namespace Editor.Tests
{
    /// <summary>Starts the editor as the host does, on a database that the test writes, and opens a screen from the left menu.</summary>
    public abstract class ScreenTests : IDisposable
    {
        private readonly string databaseFile = Path.GetTempFileName();
        protected VisualElement root;

        protected void Open(Memory memory, string screen)
        {
            File.WriteAllText(databaseFile, memory.SerializeObject());
            root = Program.Launch(databaseFile).rootVisualElement;
            Q<Button>($"{screen}Button").Click();
        }

        public void Dispose() => File.Delete(databaseFile);

        protected T Q<T>(string name, int index = 0) where T : VisualElement => root.Query<T>(name).ToList()[index];

        /// <summary>Clicks a button that opens the file dialog and answers it with a picture.</summary>
        protected void Upload(string button = "UploadButton", int index = 0)
        {
            StandaloneFileBrowser.Input = new StringReader(Path.Combine(Resources.Root, "Media/Tracks/ITA.png") + Environment.NewLine);
            Q<Button>(button, index).Click();
        }
    }
}
