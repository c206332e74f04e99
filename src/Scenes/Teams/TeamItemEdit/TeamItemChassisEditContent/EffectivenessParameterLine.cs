/*
 * Builds one name/value row for a chassis effectiveness list by cloning a UXML template from
 * Resources into a caller-supplied container; the constructor creates and attaches the row once,
 * and Update only rewrites its two labels.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemChassisEditContent
{
    public class EffectivenessParameterLine
    {
        private static string Template => "ChassisNextYear/ChassisNextYear__EffectivenessParameterLine";

        private VisualTreeAsset templatePrefab;

        /// <summary>
        /// Loads the template on first access and keeps it in the instance field, so each row
        /// instance calls Resources.Load at most once.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private VisualElement Panel { get; set; }

        private Label NameLabel { get; set; }

        private Label ValueLabel { get; set; }

        public EffectivenessParameterLine(VisualElement container, bool isDark)
        {
            Panel = TemplatePrefab.CloneTree();
            // Adds "bg-color-dark" when isDark is true and removes it otherwise.
            Panel.EnableInClassList("bg-color-dark", isDark);
            NameLabel = Panel.Q<Label>("chassis-parameter-name-text");
            ValueLabel = Panel.Q<Label>("chassis-parameter-value-text");
            container.Add(Panel);
        }

        public void Update(string name, string value)
        {
            NameLabel.text = name;
            ValueLabel.text = value;
        }
    }
}
