/*
 * Starts the menu scene once both loading coroutines have finished, in that order. It reads the
 * database text from DatabaseFile when that is set, and otherwise from the Database/default
 * resource. It then sets App.memory and the runtime resources from that text, and only afterwards
 * builds the LeftMenu on this object's UIDocument.
 */
using System.Collections;
using System.IO;
using ExtUI;
using Helpers;
using Helpers.Save;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.LeftMenu
{
    public class LeftMenuScene : MonoBehaviour
    {
        public static string DatabaseFile { get; set; }

        private static string DefaultDatabase => "Database/default";

        private void Awake()
        {
            // loads Settings/settings.json, then the languages
            _ = App.Settings;
        }

        private IEnumerator Start()
        {
            yield return StartCoroutine(LoadFilesHelper.LoadFiles(this));
            yield return StartCoroutine(LoadFilesHelper.LoadStaticFiles(this));

            string database = DatabaseFile != null
                ? File.ReadAllText(DatabaseFile)
                : Resources.Load<TextAsset>(DefaultDatabase).text;
            SaveFile save = database.DeserializeObject<SaveFile>();
            // When the SaveFile has no Memory, the same text is read again directly as a Memory.
            App.memory = save.Memory ?? database.DeserializeObject<Memory>();
            App.runtime.Resources = save.Resources ?? new SavingResources();
            LeftMenu.CurrentMemory = null;

            _ = new LeftMenu(GetComponent<UIDocument>().rootVisualElement);
        }
    }
}
