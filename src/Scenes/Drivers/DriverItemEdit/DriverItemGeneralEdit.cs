/*
 * Builds the general tab for a driver. It has a generated avatar with arrow selectors for face
 * features, an optional uploaded photo, and name, nation and birth-date lines. Selector changes go
 * straight into Driver.FaceId and redraw the avatar at once. The photo, name, nation and birth
 * date reach the driver only when Save is called. Validate checks for a non-empty name and a
 * minimum age measured against the game date in App.memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Scenes.Elements;
using ExtUI;
using GeneratorOfFace;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit
{
    public class DriverItemGeneralEdit : DriverItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Drivers/tab-driver-general";

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;

        private Models.Person.Driver.DisplayDriver Driver { get; set; }

        private VisualElement AvatarOverlay { get; set; }

        private VisualElement AvatarContainer { get; set; }

        private VisualElement AppearanceSelectionElements { get; set; }

        private VisualElement PhotoContainerElement { get; set; }

        private Image PhotoElement { get; set; }
        
        private VisualElement UploadElements { get; set; }

        private Button PhotoUploadButton { get; set; }

        private Button RemoveUploadButton { get; set; }

        private VisualElement GeneralLines { get; set; }

        private InputLineElement NameLineElement { get; set; }

        private DropdownLineElement<int> NationLineElement { get; set; }

        private DropdownPlusMinusBirthDateLineElement BirthDateLineElement { get; set; }
        
        private readonly Func<string,string> translate = item => LangHelper.GetPhrase("DriverGeneralEdit", item).LineBreaks();

        private enum Elements
        {
            Name,
            Nation,
            Birthdate
        }
        
        public DriverItemGeneralEdit(VisualElement root, VisualElement container, Models.Person.Driver.DisplayDriver driver)
        {
            Driver = driver;
            Panel = TemplatePrefab.CloneTree();

            AvatarContainer = Panel.Q<VisualElement>("driver-avatar-container");
            AvatarContainer.Clear();
            // The avatar is drawn once here from the current face. Render clears the container and
            // redraws it after each selector change.
            Driver.AvatarProps.AddToContainer(AvatarContainer, 303, 301);

            AppearanceSelectionElements = Panel.Q<VisualElement>("appearance-selection-elements");
            AppearanceSelectionElements.Clear();

            AvatarOverlay = Panel.Q<VisualElement>("avatar-overlay");

            // Each pair maps a selector key to a FaceId key; for example, the "Hair" selector
            // reads and writes FaceId["Hairstyle"]. The first string is also the translation key,
            // the key into elements, and the key looked up in the MinMaxValues result.
            var elements = new Dictionary<string, ArrowsSwitchButtonLineElement>();
            var list = new List<Tuple<string, string>>
            {
                new("Race", "Race"),
                new("Cheeks", "Cheeks"),
                new("Eyes", "Eyes"),
                new("Nose", "Nose"),
                new("Hair", "Hairstyle"),
                new("FaceHair", "Style")
            };
            
            // The int argument is ignored. Every selector value is first copied into FaceId. The
            // allowed ranges are then recomputed for the new face, because one feature can narrow
            // another's range. Any selector whose value now falls outside its pair is clamped with
            // MinMax before the avatar is redrawn.
            void Render(int _)
            {
                AvatarContainer.Clear();
                foreach (var (key, value) in list)
                {
                    Driver.FaceId[value] = elements[key].Value;
                }
                var minMaxValues = Faces.MinMaxValues(Driver.FaceId, Professions.Driver, 1);
                foreach (var (element, (minValue, maxValue)) in
                         minMaxValues.Where(item => !elements[item.Key].Value.IsBetween(item.Value.Item1, item.Value.Item2, true)))
                {
                    elements[element].Value = elements[element].Value.MinMax(minValue, maxValue);
                }
                Driver.AvatarProps.AddToContainer(AvatarContainer, 303, 301);                
            }
            
            // Each selector starts at the driver's current FaceId value, bounded by the ranges
            // computed for the face as it was loaded. MinMaxValues is computed twice per selector,
            // once for each bound.
            foreach (var (key, value) in list)
            {
                elements.Add(key,
                    new ArrowsSwitchButtonLineElement(AppearanceSelectionElements, translate(key))
                    {
                        Value = Driver.FaceId[value],
                        MinValue = Faces.MinMaxValues(Driver.FaceId, Professions.Driver, 1)[key].Item1,
                        MaxValue = Faces.MinMaxValues(Driver.FaceId, Professions.Driver, 1)[key].Item2,
                        ValueChanged = Render
                    });
            }
            
            var avatar = driver.AvatarImage;

            PhotoContainerElement = Panel.Q<VisualElement>("driver-photo-container");
            UploadElements = PhotoContainerElement.Q<VisualElement>("upload-elements");
            // The upload controls are hidden when a photo exists, and the remove button is shown
            // only then. The overlay follows the same rule further down.
            UploadElements.EnableInClassList("hide__display",avatar != null);
            
            RemoveUploadButton = PhotoContainerElement.Q<Button>("driver-photo-cancel-button");
            RemoveUploadButton.EnableInClassList("hide__display", avatar == null);
            
            PhotoElement = Panel.Q<Image>("driver-photo");
            PhotoElement.image = avatar;
            
            PhotoUploadButton = UploadElements.Q<Button>();
            PhotoUploadButton.RegisterCallback<ClickEvent>(_ =>
            {
                var extensions = new[]
                {
                    new ExtensionFilter("Images", "png", "jpg", "jpeg"),
                };
                // Opens an asynchronous, single-selection dialog filtered to png, jpg and jpeg. If
                // the dialog returns no path, the callback returns without changing anything.
                StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false, (paths) => {
                    var path = paths.FirstOrDefault();
                    if (path == null) return;
                    // The file is resized to 300 by 300 with System.Drawing and then encoded to
                    // bytes. LoadImage replaces the 0x0 texture's size with that of the decoded
                    // image. Both System.Drawing images are disposed when the callback ends.
                    using var image = System.Drawing.Image.FromFile(path);
                    using var resizedImage = image.Resize(300, 300, true);
                    var texture = new Texture2D(0, 0);
                    texture.LoadImage(resizedImage.ToBytes());
                    // Only the preview changes here. The driver's avatar image is set in Save.
                    PhotoElement.image = texture;
                    UploadElements.EnableInClassList("hide__display", PhotoElement.image != null);
                    RemoveUploadButton.EnableInClassList("hide__display", PhotoElement.image == null);
                    AvatarOverlay.RemoveFromClassList("hide__display");
                });
            });
            
            RemoveUploadButton.RegisterCallback<ClickEvent>(_ =>
            {
                // Clearing the image makes Save pass null to SetAvatarImage, since a null image
                // cast with "as" stays null.
                PhotoElement.image = null;
                UploadElements.EnableInClassList("hide__display", false);
                RemoveUploadButton.EnableInClassList("hide__display", true);
                AvatarOverlay.AddToClassList("hide__display");
            });
            AvatarOverlay.EnableInClassList("hide__display", avatar == null);
            
            GeneralLines = Panel.Q<VisualElement>("tab-driver-general-lines");
            GeneralLines.Clear();
            NameLineElement = new InputLineElement(GeneralLines, translate($"{Elements.Name}"))
            {
                Value = Driver.Name
            };
            NationLineElement = new DropdownLineElement<int>(GeneralLines, translate($"{Elements.Nation}"));
            // Nations are listed by name, but the stored value is the nation id.
            NationLineElement.AddValues(Memory.Nations.OrderBy(item => item.Name)
                .Select(item => new Tuple<int, string>(item.Id, item.Name)).ToList());
            NationLineElement.Value = Driver.Obj.NationId;

            BirthDateLineElement = new DropdownPlusMinusBirthDateLineElement(GeneralLines, translate($"{Elements.Birthdate}"))
            {
                Value = Driver.Birthday
            };
            
            container.Add(Panel);
        }
        
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            // Age is the Year part of the difference between the game date one week ahead and the
            // birth date. It must be at least 16, which matches the "over 15" message.
            var age = (App.memory.Date.AddWeeks(1) - new Date(BirthDateLineElement.Value)).Year;
            // Each tuple holds a field name, the element to flag, and an error text; null means
            // the check passed.
            return new List<Tuple<string, BaseElement, string>>
            {
                new("Name", NameLineElement, string.IsNullOrWhiteSpace(NameLineElement.Value) ? "The name cannot be empty" : null),
                new("Age", BirthDateLineElement, age >=16 ? null : "The driver must be over 15 years old.")
            };
        }

        /// <summary>
        /// The name, nation, birth date and photo are applied only here. Face changes were already
        /// written to FaceId by Render.
        /// </summary>
        public override void Save()
        {
            Driver.Name = NameLineElement.Value;
            Driver.Obj.NationId = NationLineElement.Value;
            Driver.Birthday = BirthDateLineElement.Value;
            Driver.SetAvatarImage(PhotoElement.image as Texture2D);
        }
    }
}
