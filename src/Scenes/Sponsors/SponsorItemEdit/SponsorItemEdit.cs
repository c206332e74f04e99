/*
 * Builds the same tabbed editor for a DisplaySponsor, but synchronously inside the constructor,
 * because its tabs have no async Initialize step. Every tab receives the same sponsor object, and
 * their Save calls write straight into it. SaveClicked is raised only after validation passes and
 * every tab has saved, so subscribers see the sponsor already updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Scenes.Elements.Tab;
using ExtUI;

namespace Scenes.Sponsors.SponsorItemEdit
{
  public class SponsorItemEdit
  {
    private enum TabTypes
    {
      General
    }
    
    public Action CancelClicked { get; set; }
    public Action SaveClicked { get; set; }
    
    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("SponsorEdit", item).LineBreaks();
    
    public SponsorItemEdit(UnityEngine.UIElements.VisualElement root, UnityEngine.UIElements.VisualElement container, Models.Sponsor.DisplaySponsor sponsor)
    {
      var types = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
      var tabContainer = new TabContainer(container);
      var tabs = new List<SponsorItemBaseEdit>();
      
      foreach (var type in types)
      {
        // A TabTypes value with no case throws ArgumentOutOfRangeException.
        SponsorItemBaseEdit tab = type switch
        {
          TabTypes.General => new SponsorItemGeneralEdit(root, container, sponsor),
          _ => throw new ArgumentOutOfRangeException()
        };
        
        tabs.Add(tab);

        tab.Panel.TranslateUIToolkitText();
        tabContainer.AddTab(translate($"{type}"), tab.Panel);
      }

      var tabBottomButtons = new TabBottomButtons(container);
      
      tabBottomButtons.SaveClicked += () =>
      {
        var errorMessages = tabs.SelectMany(item => item.Validate()).ToList();

        foreach (var (elementName, element, error) in errorMessages)
        {
          element.SetError(elementName, error);
        }

        // Any message that is not blank stops the save. The messages were already shown on their
        // elements above.
        if (!errorMessages.All(item => string.IsNullOrWhiteSpace(item.Item3))) return;

        foreach (var item in tabs)
          item.Save();

        SaveClicked?.Invoke();
      };
      
      tabBottomButtons.CancelClicked += () =>
      {
        CancelClicked?.Invoke();
      };
    }
  }
}
