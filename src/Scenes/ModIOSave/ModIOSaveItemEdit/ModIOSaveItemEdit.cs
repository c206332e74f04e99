/*
 * Builds a tabbed editor inside the container, with one tab for each TabTypes value followed by
 * bottom Save and Cancel buttons. Each tab is awaited through Initialize before its panel is
 * translated and added, so tabs appear in enum order. On Save, every tab's messages are collected
 * and pushed to their elements. Only when all of those messages are null or whitespace does each
 * tab save and SaveClicked fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Scenes.Elements.Tab;
using ExtUI;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.ModIOSave.ModIOSaveItemEdit
{
  public class ModIOSaveItemEdit
  {
    private enum TabTypes
    {
      General
    }
    
    public Action CancelClicked { get; set; }
    public Action SaveClicked { get; set; }
    
    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("GameSettingsEdit", item).LineBreaks();
    
    public ModIOSaveItemEdit(VisualElement root, VisualElement container)
    {
      Initialize(root, container);
    }

    /// <summary>
    /// async void: the constructor returns at the first await, and the bottom buttons are only
    /// added once every tab has finished initializing.
    /// </summary>
    private async void Initialize(VisualElement root, VisualElement container)
    {
      var types = Enum.GetValues(typeof(TabTypes)).Cast<TabTypes>();
      var tabContainer = new TabContainer(container);
      var tabs = new List<ModIOSaveItemBaseEdit>();
      
      foreach (var type in types)
      {
        // A TabTypes value with no case here throws, so every enum member needs a matching tab
        // class.
        ModIOSaveItemBaseEdit tab = type switch
        {
          TabTypes.General => new ModIOSaveItemGeneralEdit(root, container),
          _ => throw new ArgumentOutOfRangeException()
        };

        await tab.Initialize();
        
        tabs.Add(tab);

        tab.Panel.TranslateUIToolkitText();
        
        tabContainer.AddTab(translate($"{type}"), tab.Panel);
      }

      var tabBottomButtons = new TabBottomButtons(container);
      
      tabBottomButtons.SaveClicked += () =>
      {
        // SetError receives every tuple, including null messages. For example, with messages null
        // and "x" both elements are updated, the check below fails, and nothing is saved.
        var errorMessages = tabs.SelectMany(item => item.Validate()).ToList();

        foreach (var (elementName, element, error) in errorMessages)
        {
          element.SetError(elementName, error);
        }

        // All is true on an empty list, so a tab that reports no entries never blocks saving.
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
