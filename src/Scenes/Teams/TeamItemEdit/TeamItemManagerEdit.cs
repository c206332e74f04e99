/*
 * Builds the manager tab of the team editor, first creating a manager, contract and skills through
 * AddManager if the team has no manager contract. It clones a UI template and fills it with face
 * selectors over the avatar, a photo upload area, name and birthdate inputs, and one slider per
 * stored manager skill. Face selector and skill slider changes are written into the manager's face
 * IDs and skill objects as they happen, while name, photo and birthday are copied back only by
 * Save. Validate checks the name and the age, and the static AddManager and GenerateSkills write
 * new records into App.memory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ExtUI;
using Models;
using Helpers;
using Models.Manager;
using Models.Team;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using Image = UnityEngine.UIElements.Image;

namespace Scenes.Teams.TeamItemEdit
{
    public class TeamItemManagerEdit : TeamItemBaseEdit
    {
        /// <summary>
        /// Member names are turned into strings and passed to _translate as phrase keys for the
        /// line labels.
        /// </summary>
        private enum Elements
        {
            Name,
            Birthdate,
            Skills
        }

        static string Template => "Staff/tab-staff-general";
        private VisualTreeAsset _templatePrefab;
        /// <summary>
        /// Loads the template from Resources on first access and keeps it in _templatePrefab for
        /// later calls.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => _templatePrefab ??= UnityEngine.Resources.Load<VisualTreeAsset>(Template);

        static Memory Memory => App.memory;
        static Date Date => App.memory.Date;
        static ThreadSafeRandom Random => App.runtime.Rnd;

        private DisplayTeam Team { get; set; }
        private DisplayManager Manager { get; set; }

        private VisualElement AvatarOverlay { get; set; }
        private VisualElement AvatarContainer { get; set; }

        /// <summary>
        /// Looks up a phrase in the "TeamManagerEdit" group and applies LineBreaks; every label on
        /// this tab goes through it.
        /// </summary>
        private readonly Func<string, string> _translate = item => Helpers.LangHelper.GetPhrase("TeamManagerEdit", item).LineBreaks();

        private VisualElement AppearanceSelectionElements { get; set; }

        private VisualElement PhotoContainerElement { get; set; }
        private Image PhotoElement { get; set; }
        private VisualElement UploadElements { get; set; }
        private Button PhotoUploadButton { get; set; }
        private Button RemoveUploadButton { get; set; }

        private VisualElement GeneralLines { get; set; }

        private InputLineElement NameLineElement { get; set; }
        private DropdownPlusMinusBirthDateLineElement BirthDateLineElement { get; set; }

        public TeamItemManagerEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;
            // The next line reads team.MangerContract.Manager, so a team without a contract gets a
            // manager and contract created first.
            if (Team.MangerContract == null)
            {
                AddManager(team.Id);
            }
            Manager = team.MangerContract.Manager;
            Panel = TemplatePrefab.CloneTree();

            AvatarContainer = Panel.Q<VisualElement>("staff-avatar-container");

            AvatarContainer.Clear();
            // RegenerateScene redraws the avatar with the same 303 and 301 arguments after each
            // face change.
            Manager.AvatarProps.AddToContainer(AvatarContainer, 303, 301);

            AppearanceSelectionElements = Panel.Q<VisualElement>("appearance-selection-elements");
            AppearanceSelectionElements.Clear();

            AvatarOverlay = Panel.Q<VisualElement>("avatar-overlay");

            Dictionary<string, ArrowsSwitchButtonLineElement> elements = new();
            // Each pair maps a selector key, used for its label, the elements dictionary and the
            // min/max table, to the FaceId key it edits; only Hair and FaceHair differ from their
            // FaceId keys.
            List<Tuple<string, string>> list = new()
            {
                new Tuple<string, string>("Race", "Race"),
                new Tuple<string, string>("Cheeks", "Cheeks"),
                new Tuple<string, string>("Eyes", "Eyes"),
                new Tuple<string, string>("Nose", "Nose"),
                new Tuple<string, string>("Hair", "Hairstyle"),
                new Tuple<string, string>("FaceHair", "Style")
            };

            // Runs on any selector change and ignores the passed value: it copies all six selector
            // values into FaceId, asks for the ranges allowed for the new face, pulls any selector
            // lying outside its range back in with MinMax, and then redraws the avatar.
            void RegenerateScene(int a)
            {
                AvatarContainer.Clear();

                foreach (var (key, value) in list)
                {
                    Manager.FaceId[value] = elements[key].Value;
                }
                var minMaxValues = GeneratorOfFace.Faces.MinMaxValues(Manager.FaceId, GeneratorOfFace.Professions.Manager);
                foreach (var (key, value) in minMaxValues)
                {
                    if (!elements[key].Value.IsBetween(value.Item1, value.Item2))
                    {
                        elements[key].Value = elements[key].Value.MinMax(value.Item1, value.Item2);
                    }
                }
                
                Manager.AvatarProps.AddToContainer(AvatarContainer, 303, 301);
            }

            // Ranges from the stored face, so each selector starts with bounds that fit the
            // current face.
            var minMaxValuesStart = GeneratorOfFace.Faces.MinMaxValues(Manager.FaceId, GeneratorOfFace.Professions.Manager);

            foreach (var (key, value) in list)
            {
                // Selectors are added in list order, which sets their order on screen; elements is
                // filled here, before RegenerateScene can run.
                elements.Add(key, new ArrowsSwitchButtonLineElement(AppearanceSelectionElements, _translate(key))
                {
                    Value = Manager.FaceId[value], MinValue = minMaxValuesStart[key].Item1,
                    MaxValue = minMaxValuesStart[key].Item2,
                    ValueChanged = RegenerateScene
                });
            }

            var avatarImage = Manager.AvatarImage;
            
            PhotoContainerElement = Panel.Q<VisualElement>("staff-photo-container");
            UploadElements = PhotoContainerElement.Q<VisualElement>("upload-elements");
            // The hide__display class hides an element: with a photo the upload controls are
            // hidden and the remove button is shown, and without one it is the other way round.
            UploadElements.EnableInClassList("hide__display", avatarImage != null);
            RemoveUploadButton = PhotoContainerElement.Q<Button>("driver-photo-cancel-button");
            RemoveUploadButton.EnableInClassList("hide__display", avatarImage == null);

            PhotoElement = Panel.Q<Image>("driver-photo");
            PhotoElement.image = Manager.AvatarImage;

            PhotoUploadButton = PhotoContainerElement.Q<Button>();
            // Opens a file dialog for a single png, jpg or jpeg file; a cancelled dialog yields no
            // path and returns early. The file is resized to 300 by 300, turned into bytes and
            // loaded into a texture that is only shown here until Save stores it.
            PhotoUploadButton.RegisterCallback<ClickEvent>(a =>
            {
                var filesList = new[]
                {
                    new SFB.ExtensionFilter("Images",
                        "png", "jpg", "jpeg")
                };
                SFB.StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", filesList, false,
                    paths =>
                    {
                        string file = paths.FirstOrDefault();
                        if (file == null) return;
                        using var image = System.Drawing.Image.FromFile(file);
                        using var resizedImage = image.Resize(300, 300);
                        // A 0 by 0 texture is enough because LoadImage resizes it to the decoded
                        // image.
                        var texture = new UnityEngine.Texture2D(0, 0);
                        texture.LoadImage(resizedImage.ToBytes());
                        PhotoElement.image = texture;
                        UploadElements.EnableInClassList("hide__display",
                            PhotoElement.image != null);
                        RemoveUploadButton.EnableInClassList("hide__display",
                            PhotoElement.image == null);
                        AvatarOverlay.EnableInClassList("hide__display",
                            PhotoElement.image == null);
                    });
            });
            // Clearing the shown image makes Save pass null to SetAvatarImage.
            RemoveUploadButton.RegisterCallback<ClickEvent>(a =>
            {
                PhotoElement.image = null;
                UploadElements.EnableInClassList("hide__display", false);
                RemoveUploadButton.EnableInClassList("hide__display", true);
                AvatarOverlay.AddToClassList("hide__display");
            });
            // The overlay is shown only while a photo is set.
            AvatarOverlay.EnableInClassList("hide__display", avatarImage == null);
            GeneralLines = Panel.Q<VisualElement>("tab-staff-general-lines");
            GeneralLines.Clear();

            NameLineElement = new InputLineElement(GeneralLines, _translate($"{Elements.Name}"))
            {
                Value = Manager.Name
            };
            BirthDateLineElement = new DropdownPlusMinusBirthDateLineElement(GeneralLines, _translate($"{Elements.Birthdate}"))
            {
                Value = Manager.Birthday
            };

            // Skills are generated only when the store holds none for this manager, as AddManager
            // has already made them for a new one.
            if (Memory.ManagerSkills.Count(x => x.ManagerId == Manager.Id) == 0)
            {
                GenerateSkills(Manager);
            }

            new ValueElement(GeneralLines)
            {
                Value = _translate($"{Elements.Skills}")
            };
            // One slider per entry in Manager.ManagerSkills, bounded by the runtime min and max
            // level; each change replaces skill.Value with a new ParameterValue right away, so it
            // is not held back until Save.
            foreach (var (skillType, skill) in Manager.ManagerSkills)
            {
                var skillLineElement = new SkillLineElement(GeneralLines, _translate($"{skillType}"))
                {
                    MinValue = App.runtime.MinLevel,
                    MaxValue = App.runtime.MaxLevel,
                    Value = (int)skill.Value
                };
                skillLineElement.ValueChange += value =>
                {
                    skill.Value = new ParameterValue(value, skillLineElement.MaxValue,
                        skillLineElement.MinValue);
                };
            }

            container.Add(Panel);
        }

        /// <summary>
        /// Returns one entry per checked field: its name, its element, and an error message, or
        /// null when it is valid.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            // Age is the Year part of the span from the birthdate to one week after the current
            // game date; it passes when it is from 16 to 99 inclusive.
            int age = (App.memory.Date.AddWeeks(1) - new Date(BirthDateLineElement.Value)).Year;

            return new List<Tuple<string, BaseElement, string>>
            {
                new Tuple<string, BaseElement, string>("Name", NameLineElement,
                    !string.IsNullOrWhiteSpace(NameLineElement.Value) ? null : "The name cannot be empty"),
                new Tuple<string, BaseElement, string>("Age", BirthDateLineElement,
                    age >= 16 && age <= 99
                        ? null
                        : "The manager must be over 15 years old and under 100 years old."),
            };
        }

        /// <summary>
        /// Does no work when the tab becomes active.
        /// </summary>
        public override void SetActiveEvent()
        {
        }

        /// <summary>
        /// Creates a manager named "New" with a random face for the first nation in memory and a
        /// random age, gives it an active contract with the team from the current year with YearEnd
        /// at int.MaxValue, and then generates its skills.
        /// </summary>
        public static void AddManager(int teamId)
        {
            var nation = Memory.Nations.First();

            var age = Random.Next(30, 70);
            
            var managerId = Memory.Managers.AddWithAutoId(new Models.Manager.Manager
            {
                Name = "New",
                SetFaceID = new GeneratorOfFace.Faces().GetRandFace(nation.Name, GeneratorOfFace.Professions.Manager, 1),
                Birthday = new DateTime(Date.Year, 1, 1).AddDays((Date.Week - 1) * 7).Birthday(age),
            });

            App.memory.ManagerContracts.AddWithAutoId(new ManagerContract
            {
                ManagerId = managerId,
                TeamId = teamId,
                YearStart = App.memory.Date.Year,
                YearEnd = int.MaxValue,
                Active = true
            });

            GenerateSkills(new DisplayManager(managerId));
        }

        /// <summary>
        /// Shares a point budget of 10 + 10 * age / 60 across the skill types, so age 30 gives 15
        /// points and age 60 gives 20. Each type starts at 1.5, and a randomly picked type gains 1
        /// only while it is at most 9, so no skill goes above 10.5.
        /// </summary>
        public static void GenerateSkills(DisplayManager manager)
        {
            double statsCount = 10 + 10 * (manager.Age / (60.0));
            List<ManagerSkillType> list = Enum.GetValues(typeof(ManagerSkillType)).Cast<ManagerSkillType>().ToList();
            var managerSkillTypes = list.Select(item => new KeyValuePair<ManagerSkillType, double>(item, 1.5))
                .ToDictionary(item => item.Key, item => item.Value);
            // A fractional budget rounds up in effect: 17.5 points at age 45 give 18 increments
            // before the budget drops below zero.
            while (statsCount > 0)
            {
                int itemIndex = App.runtime.Rnd.Next(0, list.Count);
                var managerSkillType = list[itemIndex];
                if (managerSkillTypes[managerSkillType] <= 9)
                {
                    managerSkillTypes[managerSkillType]++;
                    statsCount--;
                }
            }

            // Stores one skill record per enum value with its final level.
            foreach (ManagerSkillType skill in Enum.GetValues(typeof(ManagerSkillType)))
            {
                Memory.ManagerSkills.AddWithAutoId(new Assets.Models.Manager.ManagerSkill()
                {
                    Type = skill,
                    Value = new ParameterValue(managerSkillTypes[skill]),
                    ManagerId = manager.Id
                });
            }
        }

        /// <summary>
        /// Face and skill edits were already written while editing, so only name, photo and
        /// birthday are copied here.
        /// </summary>
        public override void Save()
        {
            Manager.Name = NameLineElement.Value;
            Manager.SetAvatarImage(PhotoElement.image as UnityEngine.Texture2D);
            Manager.Birthday = BirthDateLineElement.Value;
        }
    }
}
