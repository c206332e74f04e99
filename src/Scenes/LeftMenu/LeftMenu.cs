/*
 * Builds the left-hand menu with one button per Screens value and opens the chosen screen's editor
 * in the shared content area. Open clears Content and then constructs that screen's class with the
 * root and the content area. Each screen's Save and Cancel both call Open with the same value, so
 * either one discards the current editor and builds a fresh one. Before that, a pending
 * CurrentMemory replaces App.memory with its Clone() and is cleared, so it is applied only once.
 */
using System;
using System.Linq;
using ExtUI;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.LeftMenu
{
    public class LeftMenu
    {
        /// <summary>
        /// The declaration order is the button order, and each name supplies both the button's name
        /// and its translation key.
        /// </summary>
        public enum Screens
        {
            Teams,
            Drivers,
            Staffs,
            Sponsors,
            Engines,
            Suppliers,
            Tyres,
            Tracks,
            Championships,
            GameSettings,
            ModIOSave,
        }

        private readonly Func<string, string> translate = item => "LeftMenu".GetPhrase(item);

        private VisualTreeAsset _templatePrefab;
        private static string Template => "LeftMenu/left-menu";
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        /// <summary>
        /// Static, so it outlives any one menu. LeftMenuScene sets it to null after loading, and
        /// the next Open consumes any non-null value.
        /// </summary>
        public static Memory CurrentMemory { get; set; }

        private VisualElement Root { get; }
        private VisualElement Content { get; }

        public LeftMenu(VisualElement root)
        {
            Root = root;
            TemplateContainer panel = TemplatePrefab.CloneTree();
            Content = panel.Q<VisualElement>("content");
            VisualElement buttons = panel.Q<VisualElement>("left-menu-buttons");

            foreach (Screens screen in Enum.GetValues(typeof(Screens)).Cast<Screens>())
            {
                // For Teams this gives the name "TeamsButton" and the text translate("Teams").
                var button = new Button { name = $"{screen}Button", text = translate($"{screen}") };
                // The foreach variable is a new one per iteration, so each lambda opens its own
                // screen, not the last one.
                button.clicked += () => Open(screen);
                buttons.Add(button);
            }

            root.Add(panel);
        }

        public void Open(Screens screen)
        {
            // This happens first, so App.memory is already replaced when the screen below is
            // constructed.
            if (CurrentMemory != null)
            {
                App.memory = CurrentMemory.Clone();
                CurrentMemory = null;
            }

            // A value without a case below leaves the area empty.
            Content.Clear();
            switch (screen)
            {
                case Screens.Teams:
                    var teams = new Teams.Teams(Root, Content);
                    // Save and Cancel are handled the same way in every case: both reopen this
                    // screen, which clears the area and builds a new instance.
                    teams.SaveClicked += () => Open(screen);
                    teams.CancelClicked += () => Open(screen);
                    break;
                case Screens.Drivers:
                    var drivers = new Drivers.Drivers(Root, Content);
                    drivers.SaveClicked += () => Open(screen);
                    drivers.CancelClicked += () => Open(screen);
                    break;
                case Screens.Staffs:
                    var staffs = new Staffs.Staffs(Root, Content);
                    staffs.SaveClicked += () => Open(screen);
                    staffs.CancelClicked += () => Open(screen);
                    break;
                case Screens.Sponsors:
                    var sponsors = new Sponsors.Sponsors(Root, Content);
                    sponsors.SaveClicked += () => Open(screen);
                    sponsors.CancelClicked += () => Open(screen);
                    break;
                case Screens.Engines:
                    var engines = new Engines.Engines(Root, Content);
                    engines.SaveClicked += () => Open(screen);
                    engines.CancelClicked += () => Open(screen);
                    break;
                case Screens.Suppliers:
                    var suppliers = new Suppliers.Suppliers(Root, Content);
                    suppliers.SaveClicked += () => Open(screen);
                    suppliers.CancelClicked += () => Open(screen);
                    break;
                case Screens.Tyres:
                    var tyres = new Tyres.Tyres(Root, Content);
                    tyres.SaveClicked += () => Open(screen);
                    tyres.CancelClicked += () => Open(screen);
                    break;
                case Screens.Tracks:
                    var tracks = new Tracks.Tracks(Root, Content);
                    tracks.SaveClicked += () => Open(screen);
                    tracks.CancelClicked += () => Open(screen);
                    break;
                case Screens.Championships:
                    var championships = new Championships.Championships(Root, Content);
                    championships.SaveClicked += () => Open(screen);
                    championships.CancelClicked += () => Open(screen);
                    break;
                case Screens.GameSettings:
                    var gameSettings = new GameSettings.GameSettings(Root, Content);
                    gameSettings.SaveClicked += () => Open(screen);
                    gameSettings.CancelClicked += () => Open(screen);
                    break;
                case Screens.ModIOSave:
                    var modIOSave = new ModIOSave.ModIOSave(Root, Content);
                    modIOSave.SaveClicked += () => Open(screen);
                    modIOSave.CancelClicked += () => Open(screen);
                    break;
            }
        }
    }
}
