/*
 * Builds one row of the drivers list from a UXML template and fills it from a DisplayDriver. The
 * constructor clones the template, names the row with a per-instance GUID and forwards the edit
 * and remove buttons to EditClicked and RemoveClicked. Initialize writes the name, team, age,
 * nation and visible skills, then applies row striping and translation.
 */
using System;
using System.Linq;
using Models.Person.Driver;
using UnityEngine.UIElements;

namespace Scenes.Drivers
{
    public class DriverItem
    {
        static string Template => "Drivers/line-drivers-list";

        VisualTreeAsset _templatePrefab;
        VisualTreeAsset TemplatePrefab => _templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        string _uuid;

        /// <summary>
        /// Created on first read and then fixed for the instance, so the panel name stays the same
        /// for the life of the row.
        /// </summary>
        public string Uuid => _uuid ??= Guid.NewGuid().ToString();

        public VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }

        public Action RemoveClicked { get; set; }

        public DriverItem()
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.name = Uuid;

            Panel.Q<Button>("EditButton").clicked += () => EditClicked?.Invoke();
            Panel.Q<Button>("cancel-button").clicked += () => RemoveClicked?.Invoke();
        }

        public void Initialize(DisplayDriver driver, int index)
        {
            Panel.Q<Label>("line-drivers-list-value-1").text = driver.Name;
            Panel.Q<Label>("line-drivers-list-value-2").text = driver.DriverContract?.Team?.Name ?? "";
            Panel.Q<Label>("line-drivers-list-value-3").text = $"{driver.Age}";
            Panel.Q<Label>("line-drivers-list-value__nat").text = driver.Nation.Name ?? "";

            // Only non-hidden skills are shown, ordered by skill id, so each column always shows
            // the same skill.
            var skills = driver.DriverSkills.Values.Where(item => !item.Skill.Hidden).OrderBy(item => item.Skill.Id).ToList();
            // Skill columns start at label 4: with three visible skills, labels 4, 5 and 6 receive
            // skills[0], skills[1] and skills[2].
            foreach (var (key, label) in Enumerable.Range(4, skills.Count)
                         .Select((item, key) => new Tuple<int, Label>(key, Panel.Q<Label>($"line-drivers-list-value-{item}"))).ToList())
            {
                // The cast to int drops any fractional part of the skill value.
                label.text = $"{(int)skills[key].Value}";
            }

            // Odd indexes get the dark background, which gives alternating row colours.
            Panel.EnableInClassList("bg-color-dark", index % 2 != 0);
            Helpers.LangHelper.TranslateUIToolkitText(Panel);
        }
    }
}
