/*
 * Builds the general tab of the staff editor: an avatar whose face features are changed by arrow
 * selectors, an optional uploaded photo, and lines for name, nation, role and birth date. The
 * constructor fills every control from the DisplayStaff and wires the callbacks. Face edits write
 * into Staff.FaceId and redraw the avatar at once. The photo, name, nation, role and birth date
 * stay in their controls until Save copies them back. Validate reports name and age problems, and
 * lists come from the shared App.memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models;
using Models.Person.Staff;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit
{
    public class StaffItemGeneralEdit : StaffItemBaseEdit
    {
        private VisualTreeAsset templatePrefab;

        private static string Template => "Staff/tab-staff-general";

        private VisualTreeAsset TemplatePrefab => this.templatePrefab ?? (this.templatePrefab = Resources.Load<VisualTreeAsset>(StaffItemGeneralEdit.Template));

        private static Memory Memory => App.memory;

        private DisplayStaff Staff { get; set; }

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

        private DropdownLineElement<int> RoleLineElement { get; set; }

        private DropdownPlusMinusBirthDateLineElement BirthDateLineElement { get; set; }

        private enum Elements { Name, Nation, Role, Birthdate }

        /// <summary>
        /// Looks up a phrase in the "StaffGeneralEdit" group and applies LineBreaks; labels every
        /// line, including the face selectors, whose names double as phrase keys.
        /// </summary>
        private readonly Func<string, string> translate = item => Helpers.LangHelper
            .GetPhrase("StaffGeneralEdit", item).LineBreaks();

        public StaffItemGeneralEdit(VisualElement root, VisualElement container, DisplayStaff staff)
        {
            this.Staff = staff;
            Panel = this.TemplatePrefab.CloneTree();
            {
                this.AvatarContainer = Panel.Q<VisualElement>("staff-avatar-container");
                this.AvatarContainer.Clear();

                this.Staff.AvatarProps.AddToContainer(this.AvatarContainer);

                this.AppearanceSelectionElements = Panel.Q<VisualElement>("appearance-selection-elements");
                this.AppearanceSelectionElements.Clear();
                this.AvatarOverlay = Panel.Q<VisualElement>("avatar-overlay");

                Action<int> Changed;
                {
                    // Picks the face generator profession from the role's LangCode; any code other
                    // than "Engineer", including "Designer", uses Designer.
                    var profession = this.Staff.StaffRole.LangCode switch
                    {
                        "Designer" => GeneratorOfFace.Professions.Designer,
                        "Engineer" => GeneratorOfFace.Professions.Engineer,
                        _ => GeneratorOfFace.Professions.Designer
                    };
                    var elements = new Dictionary<string, ArrowsSwitchButtonLineElement>();
                    // Each pair maps a selector name to the key it edits in Staff.FaceId; the name
                    // is also its label phrase and its key in MinMaxValues. For example, the
                    // "Hair" selector writes FaceId["Hairstyle"].
                    var list = new List<Tuple<string, string>>
                    {
                        new("Race", "Race"),
                        new("Cheeks", "Cheeks"),
                        new("Eyes", "Eyes"),
                        new("Nose", "Nose"),
                        new("Hair", "Hairstyle"),
                        new("FaceHair", "Style")
                    };

                    // Runs on any selector change: copies every selector value into FaceId and
                    // recomputes the allowed ranges from the updated FaceId. It then clamps each
                    // selector lying outside its new range into it and redraws the avatar.
                    Changed = _ =>
                    {
                        this.AvatarContainer.Clear();
                        foreach (var (key, value) in list)
                            this.Staff.FaceId[value] = elements[key].Value;

                        // Indexes elements by every key MinMaxValues returns, so those keys must
                        // be selector names from the list.
                        foreach (var (key, (minValue, maxValue)) in GeneratorOfFace.Faces.MinMaxValues(this.Staff.FaceId, profession))
                        {
                            if (elements[key].Value.IsBetween(minValue, maxValue)) continue;
                            elements[key].Value = elements[key].Value.MinMax(minValue, maxValue);
                        }

                        this.Staff.AvatarProps.AddToContainer(this.AvatarContainer);
                    };

                    // Initial ranges come from the staff's current FaceId; each selector starts at
                    // its FaceId value and shares the Changed handler.
                    var minMaxValues = GeneratorOfFace.Faces.MinMaxValues(this.Staff.FaceId, profession);
                    foreach (var (name, value) in list)
                        elements.Add(name,
                            new ArrowsSwitchButtonLineElement(this.AppearanceSelectionElements, this.translate(name))
                            {
                                Value = this.Staff.FaceId[value],
                                MinValue = minMaxValues[name].Item1,
                                MaxValue = minMaxValues[name].Item2,
                                ValueChanged = Changed
                            });
                }
                
                var photo = staff.AvatarImage;
                
                this.PhotoContainerElement = Panel.Q<VisualElement>("staff-photo-container");
                {
                    this.UploadElements = this.PhotoContainerElement.Q<VisualElement>("upload-elements");
                    // Photo state drives three toggles. With a photo, the upload controls are
                    // hidden and the remove button and avatar overlay are shown; without one, the
                    // reverse holds.
                    this.UploadElements.EnableInClassList("hide__display", photo != null);
                    this.RemoveUploadButton = this.PhotoContainerElement.Q<Button>("driver-photo-cancel-button");
                    this.RemoveUploadButton.EnableInClassList("hide__display", photo == null);
                    this.PhotoElement = Panel.Q<Image>("driver-photo");
                    this.PhotoElement.image = staff.AvatarImage;
                    // Q with no name returns the first Button in the photo container, and that
                    // button acts as the upload button.
                    this.PhotoUploadButton = this.PhotoContainerElement.Q<Button>();
                    this.PhotoUploadButton.RegisterCallback<ClickEvent>(a =>
                    {
                        var extensions = new[]
                        {
                            new SFB.ExtensionFilter("Images", "png", "jpg", "jpeg")
                        };
                        // Opens a single-selection dialog filtered to png, jpg and jpeg; the
                        // callback leaves everything unchanged when no path was picked.
                        SFB.StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false,
                            paths =>
                            {
                                var path = paths.FirstOrDefault();
                                if (path == null) return;

                                // The file is loaded, scaled to 300 by 300, encoded to bytes and
                                // decoded into a new Texture2D, whose 0 by 0 size LoadImage
                                // replaces. Both drawing images are disposed when the callback
                                // ends.
                                using var image = System.Drawing.Image.FromFile(path);
                                using var resized = image.Resize(300, 300);
                                var texture = new Texture2D(0, 0);
                                texture.LoadImage(resized.ToBytes());
                                this.PhotoElement.image = texture;
                                this.UploadElements.EnableInClassList("hide__display", this.PhotoElement.image != null);
                                this.RemoveUploadButton.EnableInClassList("hide__display", this.PhotoElement.image == null);
                                this.AvatarOverlay.EnableInClassList("hide__display", this.PhotoElement.image == null);  
                            });
                    });
                    this.RemoveUploadButton.RegisterCallback<ClickEvent>(_ =>
                    {
                        // Clearing only changes the view; Save later passes this null image to
                        // SetAvatarImage.
                        this.PhotoElement.image = null;
                        this.UploadElements.EnableInClassList("hide__display", false);
                        this.RemoveUploadButton.EnableInClassList("hide__display", true);
                        this.AvatarOverlay.AddToClassList("hide__display");
                    });
                }
                this.AvatarOverlay.EnableInClassList("hide__display", photo == null);

                {
                    this.GeneralLines = Panel.Q<VisualElement>("tab-staff-general-lines");
                    this.GeneralLines.Clear();
                    this.NameLineElement = new InputLineElement(this.GeneralLines, 
                            this.translate($"{Elements.Name}"))
                        { Value = this.Staff.Name };
                    this.NationLineElement = new DropdownLineElement<int>(this.GeneralLines, 
                        this.translate($"{Elements.Nation}"));
                    this.NationLineElement.AddValues(Memory.Nations.OrderBy(item => item.Name)
                        .Select(item => new Tuple<int, string>(item.Id, item.Name)).ToList());
                    // Nation ids below 1 are shown as 1, so a NationId of 0 preselects nation 1.
                    this.NationLineElement.Value = Math.Max(this.Staff.Obj.NationId, 1);
                    this.RoleLineElement = new DropdownLineElement<int>(this.GeneralLines, 
                        this.translate($"{Elements.Role}"));
                    this.RoleLineElement.AddValues(Memory.StaffRoles.Select(item => new Tuple<int, string>(item.Id,
                        new DisplayStaffRole(item.Id).Name)).ToList());
                    this.RoleLineElement.Value = this.Staff.StaffRole.Id;
                    this.BirthDateLineElement = new DropdownPlusMinusBirthDateLineElement(this.GeneralLines, 
                            this.translate($"{Elements.Birthdate}"))
                        { Value = this.Staff.Birthday };
                }
            }
            container.Add(Panel);
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            // Age is the Year part of the difference between one week after the game date and the
            // birth date.
            var age = (App.memory.Date.AddWeeks(1) - new Date(this.BirthDateLineElement.Value)).Year;
            // Each tuple holds a key, the element to flag and a message that is null when the
            // check passes. An age that comes out as 15 gets the age message.
            return new List<Tuple<string, BaseElement, string>>
            {
                new(nameof(Elements.Name), this.NameLineElement,
                    !string.IsNullOrWhiteSpace(this.NameLineElement.Value) ? null : "The name cannot be empty"),
                new("Age", this.BirthDateLineElement,
                    age >= 16 ? null : "The staff must be over 15 years old.")
            };
        }

        /// <summary>
        /// Copies the edited values back into Staff. The photo is passed as Texture2D, so an image
        /// that is null or not a Texture2D arrives as null.
        /// </summary>
        public override void Save()
        {
            this.Staff.Name = this.NameLineElement.Value;
            this.Staff.Obj.NationId = this.NationLineElement.Value;
            this.Staff.Birthday = this.BirthDateLineElement.Value;
            this.Staff.Obj.RoleId = this.RoleLineElement.Value;
            this.Staff.SetAvatarImage(this.PhotoElement.image as Texture2D);
        }
    }
}
