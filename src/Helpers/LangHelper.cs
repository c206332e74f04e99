/*
 * Loads translated phrases into App.Languages, a map from language code to section name to item
 * name to text, and answers lookups from it. LoadLang must run before any lookup. It reads one XML
 * resource per configured language and returns early once the map holds data, so later calls reuse
 * that cache. GetPhrase returns marker strings for missing entries and passes found text through
 * the tyre-to-tire rewrite.
 */
using System.Collections.Generic;
using System.Linq;
using GameSettings;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using UnityEngine.UIElements;
using UnityEngine;

namespace Helpers {

  public static class LangHelper {
    /// <summary>
    /// Matches lowercase tyre or tyres as a whole word in three groups. The replacement keeps
    /// groups 1 and 3 and swaps the y for i, so tyres becomes tires, while Tyre with a capital is
    /// left alone.
    /// </summary>
    private const string Pattern = @"(\bt)(y)(res?\b)";
    

    public static void LoadLang() {
      // With App.ForVK set, a filled map is pruned to ru-RU, and the loop below skips every other
      // language, so only ru-RU is kept.
      if (App.ForVK) {
        if (App.Languages.Count() > 1) {
          foreach (var lang in App.Languages.Where(x => x.Key != "ru-RU" ).ToList()) {
            App.Languages.Remove(lang.Key);
          }
        }
      }

      if (App.Languages.Any()) return;

      App.Languages = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
      
      foreach (var lang in GameSettings.CommonSettings.LanguageSetting.Languages) {
        if (App.ForVK && lang.First != "ru-RU" ) {
          continue;
        }
        App.Languages.Add(lang.First, new Dictionary<string, Dictionary<string, string>>());
        // The text is parsed, written back without formatting and read again with XmlReader. A
        // Section element opens a new dictionary that the following Item elements fill. A repeated
        // section or item name makes Add throw.
        using var reader = XmlReader.Create(new System.IO.StringReader(XDocument.Parse(Resources.Load<TextAsset>("Langs/" + lang.First).text,
          LoadOptions.PreserveWhitespace).ToString(SaveOptions.DisableFormatting)));
        var key = "";

        while (reader.Read()) {
          if (reader.NodeType == XmlNodeType.Element && reader.Name == "Section") {
            App.Languages[lang.First]
               .Add(reader.GetAttribute("Name") ?? throw new System.InvalidOperationException(),
                    new Dictionary<string, string>());

            key = reader.GetAttribute("Name");
          }

          if (reader.NodeType == XmlNodeType.Element && reader.Name == "Item") {
            App.Languages[lang.First][key ?? throw new System.InvalidOperationException()]
               .Add(reader.GetAttribute("Name") ?? throw new System.InvalidOperationException(),
                    reader.GetAttribute("Value") ?? ParseString(reader.ReadString()));
          }
        }
      }
    }
    /// <summary>
    /// Splits on line breaks, drops empty pieces, trims the rest and joins them with single spaces.
    /// Thus ' a\n  b ' gives 'a b', but 'a\n  \nb' gives 'a  b', because a whitespace-only line
    /// trims to an empty piece that is still joined.
    /// </summary>
    private static string ParseString(string value) {
      var enumerable = value.Split(new[] {"\r\n", "\r", "\n"}, System.StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim());
      return string.Join(" ", enumerable);
    }
    
    private static string ReplaceTire(string value) {
      var langSetting = App.Settings.LanguageSetting;
      var tempSetting = App.Settings.TemperatureSetting;

      if (langSetting.CurrentLanguage == "en-EN" && tempSetting.CurrentTemperature == GameSettings.UnitsSettings.TemperatureSetting.TemperatureType.Fahrenheit) {
        return Regex.Replace(value, Pattern, match =>  $"{match.Groups[1].Value}i{match.Groups[3].Value}");
      }

      return value;
    }

    public static string GetPhrase(string language, string section, string item) {
      // A missing language or section yields #LANG_S_ERR# without the item. A missing item yields
      // #LANG_ERR# followed by the item name in parentheses.
      if (!App.Languages.ContainsKey(language)) return "#LANG_S_ERR#"; 
      
      if (!App.Languages[language].ContainsKey(section)) return "#LANG_S_ERR#";
      var phrases = App.Languages[language][section];
      if (phrases == null || !phrases.ContainsKey(item)) return "#LANG_ERR# (" + item + ")";
      return ReplaceTire(phrases[item]);
    }

    public static string GetPhrase(this string section, string item) {
      return GetPhrase(App.Settings.LanguageSetting.CurrentLanguage, section, item);
    }
    
    /// <summary>
    /// Uses each element's bindingPath as the section and its name as the item. Elements with no
    /// bindingPath keep their current text.
    /// </summary>
    internal static void TranslateUIToolkitText(this VisualElement root) { 
      var labels = root.Query<Label>();
      labels.ForEach(e => {
       if (e.bindingPath != null) {
         e.text = GetPhrase(e.bindingPath, e.name);
       }
      });
      
      var buttons = root.Query<Button>();
      buttons.ForEach(e => {
        if (e.bindingPath != null) {
          e.text = GetPhrase(e.bindingPath, e.name);
        } 
      });
      
      
      var toggles = root.Query<Toggle>();
      toggles.ForEach(e => {
        if (e.bindingPath != null) {
          // Toggles get the phrase on their label, while labels and buttons get it as text.
          e.label = GetPhrase(e.bindingPath, e.name);
        }
      });
    }  
       

  }
}
