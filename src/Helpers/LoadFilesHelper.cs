/*
 * Loads game resources into two static caches through Unity coroutines and serves them by key
 * afterwards. LoadFiles fills ModFiles for one mod folder with parsed XML documents, and
 * LoadStaticFiles fills StaticFiles with face sprites. Both start every load at once and then wait
 * on each. The caller must run them to completion before calling LoadFile or LoadStaticFile, whose
 * plain lookups throw for keys not yet stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Helpers.ResourceDB;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Helpers {
  public static class LoadFilesHelper {
    private static readonly Dictionary<string, Dictionary<string, XDocument>> ModFiles =
      new Dictionary<string, Dictionary<string, XDocument>>();

    private static readonly Dictionary<string, Object> StaticFiles =
      new Dictionary<string, Object>();

    /// <summary>
    /// A new list is built on each access. Each name is both the cache key and the path under the
    /// mod folder, so Drivers in the Data mod is read from Data/Drivers.
    /// </summary>
    private static List<string> DatabaseFiles =>
      new List<string> {
        "GameSettings", "AeroComponentTypes", "Brakes", "BuildingTypes", "Championships", "DriverStats",
        "ReputationCompare", "Drivers", "Engines", "Experts", "Gearbox", "Hydraulics", "LowerTeams","Managers", "Nations",
        "PointsSystem", "Conditions/RaceOrders", "Conditions/RaceTeamOrders", "SponsorPlaces", "Sponsors", "Staff",
        "StaffRole", "Suspension", "Teams", "Tracks", "Calendar","TrainingPrograms", "TestTrackComponentsWear",
        "Traits", "Tyre", "TiresCoeffs", "TyresCoeffs", "AppearenceCoefficient", "HairColors", "PersonNames",
        "PersonSurnames", "TeamPolicies", "DriverTalentConditions"
      };

    public static List<ResourceItem> ConditionFiles(string path) =>
      ResourceDB.ResourceDB.GetFolder(path).GetChildren("", ResourceItem.Type.Asset, true).ToList();

    public static List<ResourceItem> FaceFiles => ResourceDB.ResourceDB.GetFolder("Media/FG")
                                                            .GetChildren("", ResourceItem.Type.Asset, true).ToList();

    public static IEnumerator LoadStaticFiles(MonoBehaviour mono) {
      StaticFiles.Clear();
      var loadCoroutines = FaceFiles.Select(file => mono.StartCoroutine(LoadStaticFile<Sprite>(file, StaticFiles))).ToList();
      foreach (var loadCoroutine in loadCoroutines) {
        yield return loadCoroutine;
      }
    }
    
    private static IEnumerator LoadStaticFile<T>(ResourceItem file, IDictionary<string, Object> container) where T : Object {
      var request = file.LoadAsync<T>();
      yield return request;
      // Keyed by ResourcesPath, which is the name LoadStaticFile later expects.
      container[file.ResourcesPath] = request.asset;
    }
    
    public static T LoadStaticFile<T>(string name) where T : Object {
      // Throws for an unknown name and returns null when the stored asset is not a T.
      return StaticFiles[name] as T;
    }
    
    private static IEnumerator LoadFile(string name, string path, IDictionary<string, XDocument> container) {
      var request = Resources.LoadAsync<TextAsset>(path);
      yield return request;
      var content = ((TextAsset)request.asset).text;
      // XML parsing runs on a worker thread while the coroutine polls at each frame end. The store
      // into the shared dictionary happens back in the coroutine, and a parse failure surfaces
      // when Result is read.
      var task = Task.Run(() => {
        using var stringReader = new StringReader(content);
        return XDocument.Load(stringReader);
      });
      while (!task.IsCompleted) {
        yield return new WaitForEndOfFrame();
      }
      container[name] = task.Result;
    }
    
    public static XDocument LoadFile(string name, string mod = "Data") {
      return ModFiles[mod][name];
    }
    
    public static IEnumerator LoadFiles(MonoBehaviour mono, string mod = "Data") {
      // Replacing the mod's dictionary first discards documents from an earlier load of the same
      // mod. Condition files are keyed by their full ResourcesPath, so LoadFile must be asked for
      // that path.
      ModFiles[mod] = new Dictionary<string, XDocument>();
      var loadCoroutines = DatabaseFiles.Select(file => mono.StartCoroutine(LoadFile(file, mod + "/" + file, ModFiles[mod])))
                                        .Concat(ConditionFiles(mod + "/Conditions").Select(file => mono.StartCoroutine(LoadFile(file.ResourcesPath, file.ResourcesPath, ModFiles[mod])))).ToList();
      // Yielding each started coroutine in turn makes this coroutine end only after every load has
      // finished, whatever order they complete in.
      foreach (var loadCoroutine in loadCoroutines) {
        yield return loadCoroutine;
      }
    }
  }
}
