using System.Collections;
using System.IO;
using ExtUI;
using Helpers;
using Helpers.Save;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.LeftMenu
{
    /// <summary>
    /// The script of the editor's scene: it loads the settings, the languages, the data files and the database,
    /// then shows the left menu in the scene's UIDocument.
    /// </summary>
    public class LeftMenuScene : MonoBehaviour
    {
        /// <summary>A database in the save format (<see cref="SaveFile"/>) or Memory as JSON; the default database when none is given.</summary>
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
            App.memory = save.Memory ?? database.DeserializeObject<Memory>();
            App.runtime.Resources = save.Resources ?? new SavingResources();
            LeftMenu.CurrentMemory = null;

            _ = new LeftMenu(GetComponent<UIDocument>().rootVisualElement);
        }
    }
}
