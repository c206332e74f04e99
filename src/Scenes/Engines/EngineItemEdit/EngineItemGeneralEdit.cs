/*
 * Builds the General tab of the engine editor from a template: a logo picker, name and finance
 * lines, and one color line per engine color. The logo button opens a native PNG file dialog and
 * swaps the shown image in place; Validate requires a non-blank name and a logo image. Save copies
 * the edited name, finance, logo and each color line back onto the engine; the editor calls it
 * only after validation of all tabs passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Suppliers.Engine;
using Newtonsoft.Json;
using Scenes.Elements;
using SFB;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Engines.EngineItemEdit
{
    public class EngineItemGeneralEdit : EngineItemBaseEdit
    {
        private enum Elements
        {
            Name,
            Finances
        }
        
        private VisualTreeAsset templatePrefab;

        private static string Template => "Engines/tab-engines-general";

        private VisualTreeAsset TemplatePrefab
        {
            // Loads the template from Resources on first access and caches it for this instance.
            get { return templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template)); }
        }

        private DisplayEngineCompany Engine { get; set; }
        
        private ErrorElement ErrorLogoElement { get; set; }

        private VisualElement PhotoContainerElement { get; set; }

        private Image PhotoElement { get; set; }

        private Button PhotoUploadButton { get; set; }
        
        private VisualElement GeneralLines { get; set; }
        
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("EngineGeneralEdit", item).LineBreaks();
        
        private InputLineElement NameLineElement { get; set; }

        private SkillLineElement FinancesLineElement { get; set; }
        
        private Dictionary<string, EngineItemGeneralEditContent.EngineColorSelection> Colors { get; set; }

        public EngineItemGeneralEdit(VisualElement root, VisualElement container, DisplayEngineCompany engine)
        {
            Engine = engine;
            Panel = TemplatePrefab.CloneTree();
            PhotoContainerElement = Panel.Q<VisualElement>("photo-container");
            PhotoElement = Panel.Q<Image>("engine-photo");
            PhotoElement.image = engine.Logo<Texture>(LogoType.Hl);
            ErrorLogoElement = new ErrorElement(PhotoContainerElement);
            PhotoUploadButton = PhotoContainerElement.Q<Button>();
            PhotoUploadButton.RegisterCallback<ClickEvent>(_ =>
            {
                var extensionList = new [] {new ExtensionFilter("Images", "png")};
                // Multiselect is off, so only the first path matters; an empty result gives null
                // from FirstOrDefault and leaves the current logo unchanged.
                StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensionList, false, paths => {
                    var path = paths.FirstOrDefault();
                    if(path is null) return;
                    var fileData = File.ReadAllBytes(path);
                    // LoadImage replaces the 2x2 size with the PNG's own dimensions.
                    var texture = new Texture2D(2, 2);
                    texture.LoadImage(fileData);
                    PhotoElement.image = texture;
                    // Uses the same key and message as Validate, so picking a logo updates the
                    // logo error straight away.
                    ErrorLogoElement.SetError("Logo", PhotoElement.image == null ? "You need to upload a logo" : null);
                });
            });
            GeneralLines = Panel.Q<VisualElement>("tab-engine-general-lines");
            // Clear removes the template's own lines before the editable ones are added.
            GeneralLines.Clear();
            NameLineElement = new InputLineElement(GeneralLines, translate($"{Elements.Name}")) { Value = Engine.Name};
            // Finance starts at the engine's value and cannot go below 1.
            FinancesLineElement = new SkillLineElement(GeneralLines, translate($"{Elements.Finances}")) { MinValue = 1, Value = engine.Finance};
            // The two oval colors are keyed by name with no shader property; each key in
            // engine.Obj.Colors then gets a line bound to its shader property ID. Add throws if
            // engine.Obj.Colors also holds one of these two keys.
            Colors = new Dictionary<string, EngineItemGeneralEditContent.EngineColorSelection>()
            {
                {"CarOvalBgColor", new EngineItemGeneralEditContent.EngineColorSelection(root, GeneralLines, engine, "CarOvalBgColor")},
                {"CarOvalTextColor", new EngineItemGeneralEditContent.EngineColorSelection(root, GeneralLines, engine, "CarOvalTextColor")},
            };
            foreach (var keyValue in engine.Obj.Colors)
            {
                Colors.Add(keyValue.Key, new EngineItemGeneralEditContent.EngineColorSelection(root, GeneralLines, engine, keyValue.Key, Shader.PropertyToID(keyValue.Key)));
            }
            container.Add(Panel);
        }

        /// <summary>
        /// Both checks are returned every time, with a null message when a check passes, so each
        /// element receives SetError even when valid.
        /// </summary>
        public override List<Tuple<String, BaseElement, String>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>(){
                new ("Name", NameLineElement, String.IsNullOrWhiteSpace(NameLineElement.Value) ? "The name cannot be empty" : null),
                new ("Logo", ErrorLogoElement, PhotoElement.image == null ? "You need to upload a logo" : null)
            };
        }

        public override void Save()
        {
            Engine.Name = NameLineElement.Value;
            Engine.Finance = FinancesLineElement.Value;
            // The as cast yields null when the image is a Texture that is not a Texture2D.
            Engine.SetLogo(PhotoElement.image as Texture2D, LogoType.Hl);
            // Each color line writes its current swatch color back to the engine.
            foreach (var (_, engineColorSelection) in Colors)
            {
                engineColorSelection.SetEngineColor();
            }
        }
    }
}
