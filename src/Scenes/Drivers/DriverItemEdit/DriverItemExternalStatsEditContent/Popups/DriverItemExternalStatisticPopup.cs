/*
 * Shows a popup where the user pastes an HTML table of a driver's yearly results, and turns that
 * table into rows of header-to-cell dictionaries. Show unhides the panel and registers the button
 * handlers. Save or Cancel hides the panel and unregisters them; Save then passes the parsed rows
 * to SaveButtonClicked. Rows does the parsing with HtmlAgilityPack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using HtmlAgilityPack;
using Models.Person.Driver;
using Scenes.Elements;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemExternalStatsEditContent.Popups
{
    public class DriverItemExternalStatisticPopup
    {
        private enum Elements
        {
            Placeholder
        }

        private VisualElement Panel { get; set; }
        private BetterTextField TextField { get; set; }
        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }

        public Action<List<Dictionary<string, string>>> SaveButtonClicked { get; set; }

        private readonly Func<string, string> translate = item => Helpers.LangHelper.GetPhrase("ExternalDriverStats", item).LineBreaks();

        public DriverItemExternalStatisticPopup(VisualElement root, VisualElement element, DisplayDriver driver)
        {
            Panel = element;

            TextField = Panel.Q<BetterTextField>("text-input");
            TextField.value = string.Empty;
            TextField.Placeholder = translate($"{Elements.Placeholder}");

            SaveButton = Panel.Q<Button>("SaveButton");
            CancelButton = Panel.Q<Button>("CancelButton");
        }

        private void AddCallbacks()
        {
            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void RemoveCallbacks()
        {
            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);
            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");
            Panel.RemoveFromClassList("hide__display");
            AddCallbacks();
        }

        private void Hide()
        {
            Panel.parent.AddToClassList("hide__display");
            Panel.AddToClassList("hide__display");
            RemoveCallbacks();
        }

        private void OnSaveButtonClicked(ClickEvent evt)
        {
            Hide();
            // The text is parsed only at Save time, after the popup is hidden.
            SaveButtonClicked?.Invoke(Rows(TextField.value));
        }

        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Hide();
        }

        /// <summary>
        /// Treats the first tr as the header and each later tr as one record. It reads each row's
        /// direct th and td children, decodes their entities and trims them. Headers are
        /// upper-cased and zipped with the cells, and Zip stops at the shorter list, so extra cells
        /// are dropped. For a repeated header only the first value is kept. Rows lacking YEAR or
        /// CONSTRUCTOR are discarded. Example: header "Year | Constructor | Wins" with row "a | b |
        /// 3" gives {YEAR: a, CONSTRUCTOR: b, WINS: 3}.
        /// </summary>
        private static List<Dictionary<string, string>> Rows(string html)
        {
            var document = new HtmlDocument();
            // Null input is parsed as an empty document, which yields no rows and an empty result.
            document.LoadHtml(html ?? "");
            var rows = document.DocumentNode.Descendants("tr")
                .Select(row => row.ChildNodes.Where(cell => cell.Name == "th" || cell.Name == "td").Select(cell => HtmlEntity.DeEntitize(cell.InnerText).Trim()).ToList())
                .ToList();
            // With no tr at all, keys stays empty and the method returns an empty list.
            var keys = rows.FirstOrDefault()?.Select(key => key.ToUpper()).ToList() ?? new List<string>();

            return rows.Skip(1)
                .Select(cells => keys.Zip(cells, (key, value) => new KeyValuePair<string, string>(key, value))
                    .GroupBy(item => item.Key).ToDictionary(group => group.Key, group => group.First().Value))
                .Where(row => row.ContainsKey("YEAR") && row.ContainsKey("CONSTRUCTOR"))
                .ToList();
        }
    }
}
