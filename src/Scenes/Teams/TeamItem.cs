/*
 * Builds one row of the teams list from a UI Toolkit template and passes the row's edit and remove
 * button clicks on to actions the caller sets. The constructor clones the template and wires the
 * buttons. Initialize must be called afterwards to fill the labels and set the striping.
 */
using System;
using ExtUI;
using Helpers;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams
{
    public class TeamItem
    {
        private VisualTreeAsset _templatePrefab;
        private static string Template => "Teams/line-teams-list";
        /// <summary>
        /// The template is loaded from Resources on first use and then cached per instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private string _uuid;
        /// <summary>
        /// A GUID is generated on first read and kept after that, so the panel's element name stays
        /// the same for the row's lifetime.
        /// </summary>
        public string Uuid => _uuid ?? (_uuid = Guid.NewGuid().ToString());
        
        public VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }
        public Action RemoveClicked { get; set; }

        public TeamItem()
        {
            Panel = TemplatePrefab.CloneTree();
            Panel.name = Uuid;
            
            // The handler reads EditClicked when the button is clicked, so the action can be
            // assigned after construction.
            Panel.Q<Button>("EditButton").clicked += () =>
            {
                EditClicked?.Invoke();
            };
            
            Panel.Q<Button>("cancel-button").clicked += () =>
            {
                RemoveClicked?.Invoke();
            };
        }

        public void Initialize(DisplayTeam team, int index)
        {
            Panel.Q<Label>("line-teams-list-value-1").text = team.Name;
            Panel.Q<Label>("line-teams-list-value-2").text = team.Championship?.Name;
            Panel.Q<Label>("line-teams-list-value-3").text = team.Balance.BalanceFormat(true);
            
            // Odd indices get the dark class and even ones have it removed, e.g. index 3 is dark
            // and index 4 is plain.
            Panel.EnableInClassList("bg-color-dark", index % 2 != 0);
            
            Panel.TranslateUIToolkitText();
        }
    }
}
