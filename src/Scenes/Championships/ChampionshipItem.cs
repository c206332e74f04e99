/*
 * Builds one row of the championship list: it clones the row template, fills its labels from a
 * DisplayChampionship, appends it to the given container, and forwards the edit and cancel button
 * clicks to EditClicked and RemoveClicked, which the list screen sets after construction.
 */
using System;
using ExtUI;
using Models.Person.Driver;
using Models.Weekend;
using UnityEngine;
using UnityEngine.UIElements;
using Label = UnityEngine.UIElements.Label;
using Resources = UnityEngine.Resources;
using Toggle = UnityEngine.UIElements.Toggle;

namespace Scenes.Championships
{
    public class ChampionshipItem
    {
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Championships/line-championships-list";
        /// <summary>
        /// Loads the template from Resources on first use and caches it, but the cache is an
        /// instance field, so every new row does its own load.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        
        private VisualElement Panel { get; set; }
        public Action EditClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public ChampionshipItem(VisualElement container, DisplayChampionship championship, int index)
        {
            Panel = TemplatePrefab.CloneTree();
            
            Panel.Q<Label>("line-championships-list-value-1").text = championship.Name;
            Panel.Q<Label>("line-championships-list-value-2").text = championship.Name;
            Panel.Q<Label>("line-championships-list-value-3").text = $"{championship.Reputation}";
            Panel.Q<Label>("line-championships-list-value-4").text = $"{championship.ChampionshipTeams.Count}";
            Panel.Q<Label>("line-championships-list-value-5").text = $"{championship.MaxAge}";
            // The lambdas read EditClicked and RemoveClicked at click time, so handlers assigned
            // after the constructor returns still fire; with none assigned the click does nothing.
            Panel.Q<Button>("EditButton").clicked += () => EditClicked?.Invoke();
            var cancel    = Panel.Q<Button>("cancel-button");
            // Playable championships get hide__display on the remove button, so only non-playable
            // ones can be removed from their row.
            cancel.EnableInClassList("hide__display", championship.Playable);
            Panel.Q<Button>("cancel-button").clicked += () => RemoveClicked?.Invoke();

            // Odd indexes (1, 3, 5...) get the dark background, giving alternating stripes.
            if(index %2 != 0) 
                Panel.AddToClassList("bg-color-dark");
            
            Helpers.LangHelper.TranslateUIToolkitText(Panel);
            container.Add(Panel);
        }
    }
}
