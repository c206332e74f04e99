/*
 * Builds the general tab of the mod upload screen: the signed-in user, a name, a summary and a
 * logo picked from a PNG file. Initialize fills in the user, and Validate pairs each field with an
 * error message or null. Save writes the current game memory and resources as database.json in a
 * fresh temporary folder, then starts Upload. Upload creates the mod profile, uploads the folder
 * only if that succeeded, deletes the folder and shows the outcome in a popup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ExtUI;
using Helpers;
using Helpers.Save;
using MemoryValidations;
using ModIO;
using Scenes.Elements;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.ModIOSave.ModIOSaveItemEdit
{
  public class ModIOSaveItemGeneralEdit : ModIOSaveItemBaseEdit
  {
    private enum Elements
    {
      User,
      Name,
      Summary,
      Uploaded,
      UploadFailed,
      OkButton,
    }

    /// <summary>
    /// Phrases come from the ModIOSaveGeneralEdit table, keyed by the Elements names, with escaped
    /// \n turned into line breaks.
    /// </summary>
    private readonly Func<string, string> translate = item => "ModIOSaveGeneralEdit".GetPhrase(item).LineBreaks();

    private VisualTreeAsset _templatePrefab;
    private static string Template => "ModIOSave/tab-modio-save-general";
    /// <summary>
    /// The template is loaded once, on first use.
    /// </summary>
    private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));

    private VisualElement Root { get; set; }
    private Image LogoElement { get; set; }
    private ErrorElement ErrorLogoElement { get; set; }
    private ValueLineElement UserLineElement { get; set; }
    private InputLineElement NameLineElement { get; set; }
    private InputLineElement SummaryLineElement { get; set; }
    private ErrorElement ErrorDatabaseElement { get; set; }

    public ModIOSaveItemGeneralEdit(VisualElement root, VisualElement container)
    {
      Root = root;
      Panel = TemplatePrefab.CloneTree();
      VisualElement photoContainer = Panel.Q<VisualElement>("photo-container");
      LogoElement = Panel.Q<Image>("modio-logo");
      ErrorLogoElement = new ErrorElement(photoContainer);
      // Choosing a PNG replaces the logo and clears its error. Cancelling passes no path, so
      // nothing changes.
      photoContainer.Q<Button>().RegisterCallback<ClickEvent>(_ =>
      {
        var extensionList = new[] { new ExtensionFilter("Images", "png") };
        StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensionList, false, paths =>
        {
          var path = paths.FirstOrDefault();
          if (path is null) return;
          // LoadImage resizes the texture to the image, so the starting 2x2 size does not matter.
          var texture = new Texture2D(2, 2);
          texture.LoadImage(File.ReadAllBytes(path));
          LogoElement.image = texture;
          ErrorLogoElement.SetError("Logo", null);
        });
      });
      VisualElement lines = Panel.Q<VisualElement>("tab-modio-save-general-lines");
      UserLineElement = new ValueLineElement(lines, translate($"{Elements.User}"));
      NameLineElement = new InputLineElement(lines, translate($"{Elements.Name}"));
      SummaryLineElement = new InputLineElement(lines, translate($"{Elements.Summary}"));
      ErrorDatabaseElement = new ErrorElement(lines);
      container.Add(Panel);
    }

    public override async Task Initialize()
    {
      UserLineElement.Value = (await ModIOUnityAsync.GetCurrentUser()).value?.username;
    }

    public override List<Tuple<string, BaseElement, string>> Validate()
    {
      // Gathers every message from every validator result. The database row joins them with line
      // breaks, and no messages gives an empty string.
      IEnumerable<string> messages = new MemoryValidation().ValidatorResults().SelectMany(item => item).Select(item => item.Message());
      return new List<Tuple<string, BaseElement, string>>
      {
        new("Name", NameLineElement, string.IsNullOrWhiteSpace(NameLineElement.Value) ? "The name cannot be empty" : null),
        new("Summary", SummaryLineElement, string.IsNullOrWhiteSpace(SummaryLineElement.Value) ? "The summary cannot be empty" : null),
        new("Logo", ErrorLogoElement, LogoElement.image == null ? "You need to upload a logo" : null),
        new("Database", ErrorDatabaseElement, string.Join("\n", messages)),
      };
    }

    public override void Save()
    {
      // A random name under the temp path gives each save its own folder, which Upload deletes
      // afterwards.
      string path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
      var meta = new SavingMeta { Name = NameLineElement.Value, GameTime = App.memory.Date, SaveTime = DateTime.Now, IsDatabase = true };
      File.WriteAllText(Path.Combine(path, "database.json"), new SaveFile { Meta = meta, Memory = App.memory, Resources = App.runtime.Resources }.SerializeObject());
      Upload(new ModData(NameLineElement.Value, SummaryLineElement.Value, LogoElement.image as Texture2D, path));
    }

    /// <summary>
    /// Runs without being awaited: Save returns before the upload ends, and the popup appears once
    /// it finishes.
    /// </summary>
    private async void Upload(ModData mod)
    {
      var details = new ModProfileDetails { name = mod.name, summary = mod.summary, logo = mod.logo };
      ResultAnd<ModId> created = await ModIOUnityAsync.CreateModProfile(ModIOUnity.GenerateCreationToken(), details);
      // If creating the profile fails, its result is reported and no files are uploaded.
      Result result = created.result.Succeeded()
        ? await ModIOUnityAsync.UploadModfile(new ModfileDetails { modId = created.value, directory = mod.path })
        : created.result;
      // The folder is deleted whether or not the upload worked.
      Directory.Delete(mod.path, true);
      new MessagePopupElement(Root)
      {
        // On success the new mod id fills the {Id} placeholder of the Uploaded phrase. On failure
        // the service message follows the failure phrase.
        Message = result.Succeeded() ? translate($"{Elements.Uploaded}").Format(new() { { "Id", created.value } }) : $"{translate($"{Elements.UploadFailed}")} {result.message}",
        SaveButtonText = translate($"{Elements.OkButton}"),
      };
    }
  }
}
