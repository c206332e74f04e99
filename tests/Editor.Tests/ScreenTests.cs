using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtUI;
using UnityEngine;
using UnityEngine.UIElements;

namespace Editor.Tests
{
    /// <summary>Starts the editor as the host does, on a database that the test writes, and opens a screen from the left menu.</summary>
    public abstract class ScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty temp file,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string databaseFile = Path.GetTempFileName();
        protected VisualElement root;

        protected void Open(Memory memory, string screen)
        {
            // The database is written before Launch, which opens the editor on this file.
            File.WriteAllText(databaseFile, memory.SerializeObject());
            root = Program.Launch(databaseFile).rootVisualElement;
            Q<Button>($"{screen}Button").Click();
        }

        public void Dispose() => File.Delete(databaseFile);

        /// <summary>
        /// The index counts matches from zero in tree order. An index past the last match throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected T Q<T>(string name, int index = 0) where T : VisualElement => root.Query<T>(name).ToList()[index];

        /// <summary>
        /// Only the first element named parent is searched.
        /// </summary>
        protected T In<T>(string parent, string name, int index = 0) where T : VisualElement => Q<VisualElement>(parent).Query<T>(name).ToList()[index];

        protected string[] Texts(string parent, string name) => Q<VisualElement>(parent).Query<Label>(name).ToList().Select(label => label.text).ToArray();

        protected string[] Column(string name) => root.Query<Label>(name).ToList().Select(label => label.text).ToArray();

        /// <summary>The validation errors shown.</summary>
        protected string[] Errors => root.Query<Label>().ToList().Where(label => label.ClassListContains("input-error-label_active") || label.ClassListContains("error-element-label_active")).Select(label => label.text).ToArray();

        /// <summary>Opens the editor of a row of the list, on the tab of that title.</summary>
        protected void Edit(int row, string tab = null)
        {
            Q<Button>("EditButton", row).Click();
            // Single throws when no tab header, or more than one, has that title.
            if (tab != null) root.Query<Button>("tab-header").ToList().Single(header => header.text == tab).Click();
        }

        protected void Save() => In<Button>("tab-bottom-buttons", "SaveButton").Click();

        protected void SetValue(string parent, string name, int index, string value) => In<DropdownField>(parent, name, index).value = value;

        /// <summary>
        /// Each call returns a new dictionary, so no two people share one face that the face editor
        /// changes.
        /// </summary>
        protected static Dictionary<string, int> Face() => new Dictionary<string, int>
            { ["Gender"] = 1, ["Race"] = 1, ["Cheeks"] = 2, ["Style"] = 1, ["Hairstyle"] = 2, ["Color"] = 0, ["Body"] = 1, ["Nose"] = 1, ["Eyes"] = 1 };

        /// <summary>Clicks a button that opens the file dialog and answers it with a picture.</summary>
        protected void Upload(string button = "UploadButton", int index = 0)
        {
            // The path and a newline are set as console input before the click that opens the
            // dialog.
            Console.SetIn(new StringReader(Path.Combine(Resources.Root, "Media/Tracks/ITA.png") + Environment.NewLine));
            Q<Button>(button, index).Click();
        }
    }
}
