/*
 * Edits a tyre company's name, finance level and logo on one tab panel cloned from a resource
 * template. The constructor fills the inputs from the given DisplayTyreCompany. The upload button
 * opens a PNG file dialog, and its callback decodes the chosen file into a texture and shows it.
 * Validate reports a blank name or a missing logo. Save copies the inputs and the displayed image
 * back to the tyre, which TyreItemEdit calls only after every tab passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Scenes.Elements;
using Models.Suppliers.Tyre;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace Scenes.Tyres.TyreItemEdit
{
    public class TyreItemGeneralEdit : TyreItemBaseEdit
    {
        private static string Template => "Tyres/tab-tyres-general";
        private VisualTreeAsset templatePrefab;
        /// <summary>
        /// The template is loaded from Resources on first use and kept in the field for later reads
        /// on this instance.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private DisplayTyreCompany Tyre { get; set; }
        private ErrorElement ErrorLogoElement { get; set; }
        private VisualElement PhotoContainerElement { get; set; }
        private Image PhotoElement { get; set; }
        private Button PhotoUploadButton { get; set; }
        private VisualElement GeneralLines { get; set; }
        private InputLineElement NameLineElement { get; set; }
        private SkillLineElement FinancesLineElement { get; set; }

        private enum Elements
        {
            Name,
            Finances,
        }

        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TyreGeneralEdit", item).LineBreaks();

        public TyreItemGeneralEdit(VisualElement root, VisualElement container, DisplayTyreCompany tyre)
        {
            Tyre = tyre;

            Panel = TemplatePrefab.CloneTree();

            // Logo
            PhotoContainerElement = Panel.Q<VisualElement>("photo-container");
            PhotoElement = Panel.Q<Image>("engine-photo");
            PhotoElement.image = tyre.Logo<Texture>();
            ErrorLogoElement = new ErrorElement(PhotoContainerElement);

            PhotoUploadButton = PhotoContainerElement.Q<Button>();
            // Holds the texture made by the last upload, so each new upload destroys the previous
            // one instead of leaving it alive.
            Texture2D uploadedLogo = null;
            PhotoUploadButton.RegisterCallback<ClickEvent>(_ =>
            {
                var extensions = new[]
                {
                    new ExtensionFilter("Images", "png"),
                };

                StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false, (string[] paths) =>
                {
                    var path = paths.FirstOrDefault();

                    // When the dialog returns no path, the current logo stays unchanged.
                    if (path is null)
                    {
                        return;
                    }

                    byte[] bytes = System.IO.File.ReadAllBytes(path);

                    // The 2x2 size is only a starting value, because LoadImage resizes the texture
                    // to the decoded PNG.
                    var texture = new Texture2D(2, 2);
                    var loaded = texture.LoadImage(bytes);

                    Object.Destroy(uploadedLogo);
                    uploadedLogo = texture;
                    // A file that fails to decode clears the logo, and the error below then asks
                    // for a new upload. A file that decodes clears that error.
                    PhotoElement.image = loaded ? texture : null;

                    ErrorLogoElement.SetError("Logo", PhotoElement.image == null
                        ? "You need to upload a logo"
                        : null);
                });
            });

            // General
            GeneralLines = Panel.Q<VisualElement>("tab-engine-general-lines");
            GeneralLines.Clear();

            NameLineElement = new InputLineElement(GeneralLines, translate($"{Elements.Name}"))
            {
                Value = Tyre.Name
            };

            // MinValue 1 is the same value a newly added company starts with in Tyres.
            FinancesLineElement = new SkillLineElement(GeneralLines, translate($"{Elements.Finances}"))
            {
                MinValue = 1,
                Value = tyre.Finance,
            };
            
            container.Add(Panel);
        }

        /// <summary>
        /// Each tuple is (error key, element, message). A null message means the field passes.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>
            {
                new("Name", NameLineElement,
                    !string.IsNullOrWhiteSpace(NameLineElement.Value) ? null : "The name cannot be empty"),
                new("Logo", ErrorLogoElement,
                    PhotoElement.image == null ? "You need to upload a logo" : null),
            };
        }
        
        public override void Save()
        {
            Tyre.Name = NameLineElement.Value;
            Tyre.Finance = FinancesLineElement.Value;
            // The cast gives null when the displayed image is a Texture that is not a Texture2D.
            Tyre.SetLogo(PhotoElement.image as Texture2D);
        }
    }
}
