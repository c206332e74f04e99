/*
 * Provides one editable colour row for a team. The constructor reads the starting colour, shows it
 * as a swatch and hex text, and opens a ColorPicker popup on button click. Each pick updates the
 * swatch and label and is reported through ValueChange. The team itself changes only when
 * SetTeamColor runs, which reads the colour back from the swatch. The swatch background is
 * therefore where the pending colour is held.
 */
using System;
using ColorPicker;
using Helpers;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;
using static ExtUI.StringExtensions;

namespace Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent
{
    public class TeamColorSelection
    {
        private VisualTreeAsset templatePrefab;
        private VisualElement Panel { get; set; }

        private static string Template => "Teams/line-teams-color-selection";
        
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        
        private Label NameLabel { get; set; }
        
        private readonly Func<string, string> translate = (item) => LangHelper.GetPhrase("TeamMediaEdit", item).LineBreaks();

        private VisualElement Color { get; set; }
        
        private Label ColorLabel { get; set; }
        
        private Button Button { get; set; }
        
        private DisplayTeam Team { get; set; }
        
        private string Key { get; set; }
        
        /// <summary>
        /// When set, the row starts from team.Colors at this index and saves into the livery
        /// colours; when null, Key selects Color or TextColor.
        /// </summary>
        private int? Property { get; set; }
        
        public Action<Color> ValueChange { get; set; }

        public TeamColorSelection(VisualElement root, VisualElement container, DisplayTeam team, string key, int? property = null)
        {
            Team = team;
            Key = key;
            Property = property;
            
            Panel = TemplatePrefab.CloneTree();

            NameLabel = Panel.Q<Label>("line-teams-color-selection-text");
            NameLabel.text = translate(key);
            
            // With no property index, any key other than the two oval keys throws here.
            var color = property.HasValue
                ? team.Colors[property.Value]
                : key switch
                {
                    "CarOvalBgColor" => team.Color,
                    "CarOvalTextColor" => team.TextColor,
                    _ => throw new ArgumentOutOfRangeException(nameof(key), key, null)
                };
            
            Color = Panel.Q<VisualElement>("color-sample");
            Color.style.backgroundColor = color;
            
            ColorLabel = Panel.Q<Label>("line-teams-pilots-value-2");
            ColorLabel.text = ColorUtility.ToHtmlStringRGB(color);
            
            Button = Panel.Q<Button>("pick-color-button");

            // One popup per row, added to root again on each click.
            var colorPopup = new ColorPopup();
            
            Button.RegisterCallback<ClickEvent>(_ =>
            {
                
                root.Add(colorPopup);
                
                // The popup opens at the swatch's current colour, so reopening shows the last
                // pick; the cancel callback does nothing.
                colorPopup.Show(Color.style.backgroundColor.value, OnItemClick, () => {});

                return;

                void OnItemClick(Color item)
                {
                    Color.style.backgroundColor = item;

                    ColorLabel.text = ColorUtility.ToHtmlStringRGB(item);
                    
                    ValueChange?.Invoke(item);
                }
            });
            
            container.Add(Panel);
        }

        public void SetTeamColor()
        {
            var color = Color.style.backgroundColor.value;
            
            if (Property.HasValue)
            {
                // Saved as a hex string under Key in CarModelHistory.Colors; for example, pure red
                // is written as "#FF0000".
                Team.CarModelHistory.Colors[Key] = "#" + ColorUtility.ToHtmlStringRGB(color);
                
                return;
            }

            switch (Key)
            {
                case "CarOvalBgColor":
                    Team.Color = color;
                    break;
                case "CarOvalTextColor":
                    Team.TextColor = color;
                    break;
            }
        }
    }
}
