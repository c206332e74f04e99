/*
 * Edits the general properties of one DisplayTrack: name, overtake difficulty, tyre wear, fuel
 * consumption, rain possibility, the split between slow corners, fast corners and straights, and a
 * preview image. The constructor clones the tab template, fills line elements from the track and
 * adds the panel to the container. Edits stay in those elements until Save copies them onto the
 * track. The three track-type values feed a live sum, and both the change handler and Validate
 * require that sum to equal 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models.Weekend;
using Scenes.Elements;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Tracks.TrackItemEdit
{
    public class TrackItemGeneralEdit : TrackItemBaseEdit
    {
        /// <summary>
        /// Each member name is passed to translate as a phrase key for a line's label, so renaming
        /// a member changes the key looked up.
        /// </summary>
        private enum Elements
        {
            Name,
            OvertakeDifficulty,
            TyreWear,
            RainPossibility,
            FuelConsumption,
            SlowCorners,
            FastCorners,
            Straights,
            Sum,
        }

        private readonly Func<string, string> translate = (item) => $"TracksGeneralEdit".GetPhrase(item).LineBreaks();

        private VisualTreeAsset _templatePrefab;
        private static string Template => "Tracks/tab-tracks-general";
        /// <summary>
        /// The template is loaded from Resources on first use and cached per instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private DisplayTrack Track { get; set; }
        private VisualElement PhotoContainerElement { get; set; }
        private Image PhotoElement { get; set; }
        private Button PhotoUploadButton { get; set; }
        private VisualElement GeneralLines{ get; set; }
        private InputLineElement NameLineElement { get; set; }
        private SkillLineElement OvertakeDifficultyElement { get; set; }
        private SkillLineElement TyreWearElement { get; set; }
        private IntegerInputLineElement RainPossibilityElement { get; set; }
        private SkillLineElement FuelConsumptionElement { get; set; }
        private VisualElement TrackTypeLines{ get; set; }
        private SkillLineElement StraightsElement { get; set; }
        private SkillLineElement FastCornersElement { get; set; }
        private SkillLineElement SlowCornersElement { get; set; }
        private ValueLineElement SumLineElement { get; set; }

        public TrackItemGeneralEdit(VisualElement root, VisualElement container, DisplayTrack track)
        {
            Track = track;
            Panel = TemplatePrefab.CloneTree();

            PhotoContainerElement = Panel.Q<VisualElement>("photo-container");
            PhotoElement = Panel.Q<Image>("tracks-photo");
            // The track's current preview is shown here. A new image reaches the track only in
            // Save.
            PhotoElement.image = Track.Preview.texture;
            PhotoUploadButton = PhotoContainerElement.Q<Button>();
            // The button opens a file picker limited to png files. A picked file replaces only the
            // displayed image.
            PhotoUploadButton.RegisterCallback<ClickEvent>((evt) =>
            {
                var extensions = new[] {
                    new ExtensionFilter("Images", "png"),
                };
 
                StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false, (string[] paths) => {
                    string path = paths.FirstOrDefault();
                    // Cancelling the dialog yields no path, so the shown image stays unchanged.
                    if (path == null) return;
                    
                    byte[] bytes = System.IO.File.ReadAllBytes(path);

                    // The 2x2 size is only a starting value, because LoadImage resizes the texture
                    // to the decoded image.
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(bytes);

                    PhotoElement.image = texture;
                });
            }, TrickleDown.NoTrickleDown);
            
            GeneralLines = Panel.Q<VisualElement>("tab-tracks-general-lines-container");
            // Existing children of the template container are removed, so only the lines created
            // below appear.
            GeneralLines.Clear();
            
            NameLineElement = new InputLineElement(GeneralLines, translate($"{Elements.Name}")) {Value = Track.Country};
            OvertakeDifficultyElement = new SkillLineElement(GeneralLines, translate($"{Elements.OvertakeDifficulty}")) {Value = Convert.ToInt32(track.OvertakeDifficulty)};
            TyreWearElement = new SkillLineElement(GeneralLines, translate($"{Elements.TyreWear}")) {Value = Convert.ToInt32(track.TyreWear)};
            FuelConsumptionElement = new SkillLineElement(GeneralLines, translate($"{Elements.FuelConsumption}")) {Value = Convert.ToInt32(track.FuelConsumption)};
            // Rain possibility uses an integer input with a 0 to 100 range, unlike the other
            // ratings, which use skill lines.
            RainPossibilityElement = new IntegerInputLineElement(GeneralLines, translate($"{Elements.RainPossibility}"), null) {Value = track.RainPossibility, MinValue = 0, MaxValue = 100};
            
            TrackTypeLines = Panel.Q<VisualElement>("tab-tracks-general-lines__track-type-container");
            // As with the general lines, existing children are cleared before the track-type lines
            // are added.
            TrackTypeLines.Clear();
            
            SlowCornersElement = new SkillLineElement(TrackTypeLines, translate($"{Elements.SlowCorners}")) {Value = track.SlowCorners};
            // Only the three track-type lines subscribe to changes, because only they affect the
            // sum.
            SlowCornersElement.ValueChange += ValueChange;
            FastCornersElement = new SkillLineElement(TrackTypeLines, translate($"{Elements.FastCorners}")) {Value = track.FastCorners};
            FastCornersElement.ValueChange += ValueChange;
            StraightsElement = new SkillLineElement(TrackTypeLines, translate($"{Elements.Straights}")) {Value = track.Straights};
            StraightsElement.ValueChange += ValueChange;
            // The initial sum is displayed, but no error is set until a value changes or Validate
            // runs.
            SumLineElement = new ValueLineElement(TrackTypeLines, translate($"{Elements.Sum}")) {Value = $"{SlowCornersElement.Value + FastCornersElement.Value + StraightsElement.Value}"};
            
            container.Add(Panel);
        }

        /// <summary>
        /// Re-reads all three values on each change, so the value argument is not needed. For
        /// example, 4+3+3=10 passes null to SetError, while 4+4+3=11 passes the message.
        /// </summary>
        private void ValueChange(int value)
        {
            int sum = FastCornersElement.Value + SlowCornersElement.Value + StraightsElement.Value;
            
            SumLineElement.Value = $"{sum}";
            SumLineElement.SetError("Value", sum == 10 ? null : "The sum of fast corners, slow corners and straights should be equal to 10");
        }
        
        /// <summary>
        /// Returns one entry per check, with a null message meaning the check passed. The name must
        /// be non-blank and the sum must equal 10. The keys "Name" and "Value" are what
        /// TrackItemEdit passes to SetError.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            int sum = FastCornersElement.Value + SlowCornersElement.Value + StraightsElement.Value;
            
            return new List<Tuple<string, BaseElement, string>>
            {
                new("Name", NameLineElement, !string.IsNullOrWhiteSpace(NameLineElement.Value) ? null : "The name cannot be empty"),
                new("Value", SumLineElement, sum == 10 ? null : "The sum of fast corners, slow corners and straights should be equal to 10."),
            };
        }

        public override void Save()
        {
            // The edited name is stored in Country, which is the field the list shows and
            // searches.
            Track.Country = NameLineElement.Value;
            Track.OvertakeDifficulty = OvertakeDifficultyElement.Value;
            Track.TyreWear = TyreWearElement.Value;
            Track.RainPossibility = RainPossibilityElement.Value;
            Track.FuelConsumption = FuelConsumptionElement.Value;
            Track.SlowCorners = SlowCornersElement.Value;
            Track.FastCorners = FastCornersElement.Value;
            Track.Straights = StraightsElement.Value;

            // The as cast yields null when the displayed image is not a Texture2D, and that null
            // is what SetPreview receives.
            Track.SetPreview(PhotoElement.image as Texture2D);
        }
    }
}
