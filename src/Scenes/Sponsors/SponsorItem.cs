/*
 * Builds one sponsor row for a list. The constructor clones a UXML template loaded from Resources
 * and names the clone with a per-instance GUID, so the owner can map the element back to this
 * object. It also forwards the row's edit and remove button clicks to settable actions. Initialize
 * fills the labels and stripes the row, and it can run again on the same instance when the row is
 * reused.
 */
using System;
using System.Linq;
using UnityEngine.UIElements;

namespace Scenes.Sponsors
{
    public class SponsorItem
    {
        static string Template => "Sponsors/line-sponsors-list";

        VisualTreeAsset _templatePrefab;
        VisualTreeAsset TemplatePrefab => _templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        string _uuid;

        public string Uuid => _uuid ??= Guid.NewGuid()
            .ToString();

        public VisualElement Panel { get; set; }

        public Action EditClicked { get; set; }

        public Action RemoveClicked { get; set; }

        public SponsorItem()
        {
            this.Panel = this.TemplatePrefab.CloneTree();
            // The owner's BindItem finds rows by this name, so it must stay equal to Uuid.
            this.Panel.name = this.Uuid;

            // The lambdas read the action at click time, so a later reassignment of EditClicked or
            // RemoveClicked takes effect without registering again.
            Panel.Q<Button>("EditButton").clicked += () => { this.EditClicked?.Invoke(); };
            Panel.Q<Button>("cancel-button").clicked += () => { this.RemoveClicked?.Invoke(); };
        }

        public void Initialize(Models.Sponsor.DisplaySponsor sponsor, int index)
        {
            Panel.Q<Label>("line-suppliers-list-value-1").text = sponsor.Name;
            Panel.Q<Label>("line-suppliers-list-value-2").text = $"{sponsor.Finance}";
            Panel.Q<Label>("line-suppliers-list-value-3").text = $"{sponsor.Reputation}";

            // Range(4, 2) yields 4 and 5, so the fourth and fifth value labels are blanked.
            foreach (var (key, value) in Enumerable.Range(4, 2)
                         .Select((item, key) => new Tuple<int, Label>(key, Panel.Q<Label>($"line-suppliers-list-value-{item}")))
                         .ToList())
            {
                value.text = "";
            }

            // Odd indexes get the dark class and even ones lose it, so a reused row stripes
            // correctly. For example, index 3 is dark and index 4 is plain.
            this.Panel.EnableInClassList("bg-color-dark", index % 2 != 0);
            Helpers.LangHelper.TranslateUIToolkitText(this.Panel);
        }
    }
}
