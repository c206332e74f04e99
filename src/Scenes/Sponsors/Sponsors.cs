/*
 * Shows the sponsor list screen with search, add, edit and remove. A ListView takes its rows from
 * SponsorItems, a filtered projection of App.memory.Sponsors that is rebuilt on each Initialize.
 * MakeItem creates SponsorItem rows keyed by their GUID name, and BindItem fills them and wires
 * their buttons. Before an edit screen replaces this one, the whole memory is cloned into
 * LeftMenu.CurrentMemory. The edit screen's cancel runs CancelEvent, which restores that snapshot,
 * and its save runs SaveEvent, which drops it. Removal deletes from App.memory directly, without
 * taking a snapshot.
 */
using ExtUI;
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Scenes.Elements;
using Scenes.LeftMenu;
using Scenes.Sponsors.SponsorItemEdit;
using UnityEngine.UIElements;

namespace Scenes.Sponsors
{
    public class Sponsors
    {
        static string Template => "Sponsors/sponsors-list";
        VisualTreeAsset _templatePrefab;

        VisualTreeAsset TemplatePrefab => _templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        static Memory CurrentMemory
        {
            get => LeftMenu.LeftMenu.CurrentMemory;
            set => LeftMenu.LeftMenu.CurrentMemory = value;
        }

        VisualElement Root { get; set; }

        VisualElement Element { get; set; }

        VisualElement Panel { get; set; }

        ListView Container { get; set; }

        /// <summary>
        /// Recomputed on every read: it wraps each sponsor in a DisplaySponsor and keeps those
        /// whose name contains the search text, ignoring case; blank text keeps all of them.
        /// SearchField is still null during the first Initialize call in the constructor, so that
        /// first load is unfiltered.
        /// </summary>
        List<Models.Sponsor.DisplaySponsor> SponsorItems =>
            App.memory.Sponsors.Select(item => new Models.Sponsor.DisplaySponsor(item.Id))
                .Where(item =>
                {
                    var value = this.SearchField?.value ?? "";
                    return string.IsNullOrWhiteSpace(value) || item.Name.ToLower()
                        .Contains(value.ToLower());
                })
                .ToList();

        BetterTextField SearchField { get; set; }

        Button SearchButton { get; set; }

        Button AddButton { get; set; }

        /// <summary>
        /// Maps each row's GUID, which is also its element name, to its SponsorItem. MakeItem adds
        /// entries, and nothing here removes them.
        /// </summary>
        Dictionary<string, SponsorItem> SponsorElements { get; set; } = new Dictionary<string, SponsorItem>();

        public Action CancelClicked { get; set; }

        public Action SaveClicked { get; set; }

        readonly Func<string, string> _translate = item => LangHelper.GetPhrase("Sponsor", item).LineBreaks();

        private enum Elements
        {
            SearchPlaceholder,
            RemoveSponsor,
            SaveButton,
            CancelButton
        }

        public Sponsors(VisualElement root, VisualElement element)
        {
            this.Root = root;
            this.Element = element;

            // These delegates are added to each edit screen's events later, so the restore and
            // discard handlers have to be attached first.
            this.CancelClicked += this.CancelEvent;
            this.SaveClicked += this.SaveEvent;

            var panel = this.TemplatePrefab.CloneTree();
            element.Add(panel);
            this.Panel = panel;

            this.Container = panel.Q<ListView>("main-screen-content-scroll");

            this.Initialize(panel);
            this.SearchField = panel.Q<BetterTextField>("SearchField");
            this.SearchField.value = string.Empty;
            this.SearchField.Placeholder = this._translate(Elements.SearchPlaceholder.ToString());
            this.SearchButton = panel.Q<Button>("SearchButton");
            // Search takes effect only on click, when Initialize reads SponsorItems again with the
            // current field text.
            this.SearchButton.clicked += () => { this.Initialize(panel); };

            this.Container.fixedItemHeight = 48;
            this.Container.selectionType = SelectionType.None;
            this.Container.makeItem = this.MakeItem;
            this.Container.bindItem = this.BindItem;
            this.Container.unbindItem = this.UnbindItem;

            this.AddButton = panel.Q<Button>("AddButton");
            this.AddButton.clicked += () =>
            {
                // The snapshot is taken before the placeholder sponsor is added, so restoring it
                // on cancel leaves that sponsor out.
                CurrentMemory = App.memory.Clone();
                element.Clear();
                var id = App.memory.Sponsors.AddWithAutoId(new Models.Sponsor.Sponsor() { Name = "New", Finance = 1, Reputation = 1});
                var sponsorItemEdit = new Scenes.Sponsors.SponsorItemEdit.SponsorItemEdit(root, element, new Models.Sponsor.DisplaySponsor(id));
                sponsorItemEdit.CancelClicked += this.CancelClicked;
                sponsorItemEdit.SaveClicked += this.SaveClicked;
            };
            LangHelper.TranslateUIToolkitText(panel);
        }

        void Initialize(VisualElement panel)
        {
            this.Container.itemsSource = this.SponsorItems;
            // RefreshItems rebinds the visible rows to the newly assigned source list.
            this.Container.RefreshItems();
            LangHelper.TranslateUIToolkitText(panel);
        }

        VisualElement MakeItem()
        {
            var sponsorItem = new SponsorItem();
            // The row's panel name equals this key, which is how BindItem finds the row again.
            this.SponsorElements.Add(sponsorItem.Uuid, sponsorItem);
            return sponsorItem.Panel;
        }

        void BindItem(VisualElement element, int index)
        {
            var sponsorItem = this.SponsorElements[element.name];
            var sponsor = (Models.Sponsor.DisplaySponsor)this.Container.itemsSource[index];
            sponsorItem.Initialize(sponsor, index);
            // Assigned rather than added, so a reused row carries only the handler for the sponsor
            // it currently shows.
            sponsorItem.EditClicked = () =>
            {
                CurrentMemory = App.memory.Clone();
                this.Element.Clear();
                var sponsorItemEdit = new Scenes.Sponsors.SponsorItemEdit.SponsorItemEdit(Root, Element, sponsor);
                sponsorItemEdit.CancelClicked += this.CancelClicked;
                sponsorItemEdit.SaveClicked += this.SaveClicked;
            };
            sponsorItem.RemoveClicked = () =>
            {

                var actionPopup = new ActionPopupElement(this.Panel.Q<VisualElement>("main-screen-content-container"))
                {
                    Message = _translate(Elements.RemoveSponsor.ToString())
                        .Format(new Dictionary<string, object>{{"Name", sponsor.Name}}),
                    SaveButtonText = _translate(Elements.SaveButton.ToString()),
                    CancelButtonText = _translate(Elements.CancelButton.ToString())
                };
                actionPopup.SaveClick += () =>
                {
                    // Deletes the sponsor, its contracts and its logo records directly in live
                    // memory, then Initialize rebuilds the filtered list.
                    App.memory.Sponsors.RemoveAll(it => it.Id == sponsor.Id);
                    App.memory.SponsorContracts.RemoveAll(it => it.SponsorId == sponsor.Id);
                    App.runtime.Resources.SponsorsLogos.RemoveAll(it => it.ExternalId == sponsor.Id);
                    this.Initialize(this.Panel);
                };
            };
        }

        void UnbindItem(VisualElement element, int index)
        {
            UnityEngine.Resources.UnloadUnusedAssets();
        }

        void CancelEvent()
        {
            // Without a snapshot there is nothing to restore, so memory is left as it is.
            if (CurrentMemory == null)
            {
                return;
            }

            // Replaces live memory with a copy of the snapshot taken before editing, then clears
            // the snapshot so a second cancel changes nothing.
            App.memory = CurrentMemory.Clone();
            CurrentMemory = null;
        }

        void SaveEvent()
        {
            // Keeps the edited live memory and discards the snapshot.
            CurrentMemory = null;
        }
    }
}
