/*
 * Checks mod.io sign-in as soon as it is constructed. If the user is already signed in, it goes
 * straight to fetching the current user. Otherwise it swaps the container's content for an
 * Authentication view and waits for that view's Auth event. Once the user is fetched, it clears
 * the container again and shows a ModIOSaveItemEdit, whose Save and Cancel events are re-raised
 * through this object's own actions. Every view switch reuses the same Root and Container and
 * empties Container first.
 */
using System;
using Scenes.ModIO;
using Scenes.ModIOSave.ModIOSaveItemEdit;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.ModIOSave
{
  public class ModIOSave
  {
    public Action CancelClicked { get; set; }
    public Action SaveClicked { get; set; }
    
    private VisualElement Root { get; set; }
    private VisualElement Container { get; set; }

    public ModIOSave(VisualElement root, VisualElement element)
    {
      CancelClicked += CancelEvent;
      SaveClicked += SaveEvent;
      
      Root = root;
      Container = element;
      // Emptied at once, because OnInit is async and the constructor returns before any later view
      // is added.
      element.Clear();
      
      OnInit();
    }

    private async void OnInit()
    {
      var result = await global::ModIO.ModIOUnityAsync.IsAuthenticated();

      if (result.Succeeded())
      {
        // Already authenticated, so the sign-in view is never built.
        OnAuth();
        return;
      }

      Container.Clear();
      
      var authentication = new Authentication(Root, Container);

      // On this path OnAuth runs only when the Authentication view raises Auth.
      authentication.Auth += OnAuth;
    }

    private async void OnAuth()
    {
      var result = await global::ModIO.ModIOUnityAsync.GetCurrentUser();

      // The response carries a status (result.result) and the user (result.value); on failure the
      // container keeps the view it already shows.
      if (!result.result.Succeeded())
      {
        Debug.LogError($"GetCurrentUser failed: {result.result.message}");
        return;
      }
      
      Debug.Log($"Authenticated user: {result.value.username}");

      Container.Clear();

      var modIOSaveItemEdit = new ModIOSaveItemEdit.ModIOSaveItemEdit(Root, Container);

      // The lambda reads SaveClicked when it fires, so handlers added to this object later still
      // receive the event.
      modIOSaveItemEdit.SaveClicked += () => SaveClicked?.Invoke();
      
      modIOSaveItemEdit.CancelClicked += () => CancelClicked?.Invoke();
    }

    private void CancelEvent()
    {
    }

    private void SaveEvent()
    {
    }
  }
}

namespace Scenes.ModIOSave.ModIOSaveItemEdit
{
  /// <summary>
  /// Immutable bundle of a mod's name, summary, logo texture and path, all set once in the
  /// constructor.
  /// </summary>
  public class ModData
  {
    public readonly string name;
    public readonly string summary;
    public readonly Texture2D logo;
    public readonly string path;

    public ModData(string name, string summary, Texture2D logo, string path)
    {
      this.name = name;
      this.summary = summary;
      this.logo = logo;
      this.path = path;
    }
  }
}
