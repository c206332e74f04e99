/*
 * General tab of the sponsor editor. It clones a UI template, then fills a name input and a
 * finance skill line from the sponsor, and adds two SponsorLogo pickers: a light and a dark
 * variant, chosen by the type argument and each wrapped in an ErrorElement. Validate checks that
 * the name is not blank, that the finance value lies within the runtime level range, and that both
 * logos are present. Save copies the name, the finance value and the logos back to the sponsor. A
 * chosen logo stays only in its Image element until SetSponsorLogo copies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ModIO;
using SFB;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using ExtUI;

namespace Scenes.Sponsors.SponsorItemEdit
{
  public class SponsorItemGeneralEdit : SponsorItemBaseEdit
  {
    private enum Elements
    {
      Name,
      Finances,
      Reputation
    }
    
    private VisualTreeAsset templatePrefab;
    /// <summary>
    /// Resources path of the tab layout, loaded only when TemplatePrefab is first read.
    /// </summary>
    private static string Template => "Sponsors/tab-sponsors-general";
    private ErrorElement ErrorSponsorLogoLight { get; set; }
    private SponsorLogo<Models.Sponsor.ILight> SponsorLogoLight { get; set; }
    private ErrorElement ErrorSponsorLogoDark { get; set; }
    private SponsorLogo<Models.Sponsor.IDark> SponsorLogoDark { get; set; }
    /// <summary>
    /// ??= loads the asset on first access and keeps it in the field for this instance.
    /// </summary>
    private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
    
    private Models.Sponsor.DisplaySponsor Sponsor { get; set; }
    
    private VisualElement GeneralLines { get; set; }
    
    private InputLineElement NameLineElement { get; set; }
    private SkillLineElement FinancesLineElement { get; set; }
    
    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("SponsorGeneralEdit", item).LineBreaks();
    

    public SponsorItemGeneralEdit(VisualElement root, VisualElement container, Models.Sponsor.DisplaySponsor sponsor)
    {
      Sponsor = sponsor;
      
      Panel = TemplatePrefab.CloneTree();
      
      // Takes the first descendant with this name and empties it, so the panel shows only the
      // lines added below.
      GeneralLines = Panel.Q<VisualElement>("tab-engine-general-lines");
      
      GeneralLines.Clear();
      
      NameLineElement = new InputLineElement(GeneralLines, translate($"{Elements.Name}"))
      {
          Value = Sponsor.Name
      };
      
      // These are the same bounds that Validate checks, which keeps the control's range and the
      // validation in step.
      FinancesLineElement = new SkillLineElement(GeneralLines, translate($"{Elements.Finances}"))
      {
        Value = Sponsor.Finance,
        MinValue = App.runtime.MinLevel,
        MaxValue = App.runtime.MaxLevel
      };

      SponsorLogoLight = new SponsorLogo<Models.Sponsor.ILight>(GeneralLines, Sponsor);
      ErrorSponsorLogoLight = new ErrorElement(SponsorLogoLight.Panel);
      // Re-checks right after a file is picked, so the logo's error updates without pressing Save.
      SponsorLogoLight.OnChooseImage += () =>
      {
        ErrorSponsorLogoLight.SetError("LightLogo", SponsorLogoLight.Valid() ? null : "You need to upload a logo");
      };

      SponsorLogoDark = new SponsorLogo<Models.Sponsor.IDark>(GeneralLines, Sponsor);
      ErrorSponsorLogoDark = new ErrorElement(SponsorLogoDark.Panel);
      SponsorLogoDark.OnChooseImage += () =>
      {
        ErrorSponsorLogoDark.SetError("DarkLogo", SponsorLogoDark.Valid() ? null : "You need to upload a logo");
      };
      
      container.Add(Panel);
    }
    
    /// <summary>
    /// A null message means that entry is valid. The keys "LightLogo" and "DarkLogo" match the ones
    /// used by the OnChooseImage handlers.
    /// </summary>
    public override List<Tuple<string, BaseElement, string>> Validate()
    {
      return new List<Tuple<string, BaseElement, string>>
      {
        new Tuple<string, BaseElement, string>("Name", NameLineElement,
          !string.IsNullOrWhiteSpace(NameLineElement.Value) ? null : "The name cannot be empty"),
        new Tuple<string, BaseElement, string>("Finances", FinancesLineElement,
          FinancesLineElement.Value.IsBetween(App.runtime.MinLevel, App.runtime.MaxLevel) ? null : ""),
        new Tuple<string, BaseElement, string>("LightLogo", ErrorSponsorLogoLight,
          SponsorLogoLight.Valid() ? null : "You need to upload a logo"),
        new Tuple<string, BaseElement, string>("DarkLogo", ErrorSponsorLogoDark,
          SponsorLogoDark.Valid() ? null : "You need to upload a logo")
      };
    }

    public override void Save()
    {
      // Save writes whatever the controls hold; the logo setters below skip a picker that has no
      // image.
      Sponsor.Name = NameLineElement.Value;
      Sponsor.Finance = FinancesLineElement.Value;
      SponsorLogoLight.SetSponsorLogo();
      SponsorLogoDark.SetSponsorLogo();
    }
  }
  
  /// <summary>
  /// T acts only as a marker. Its type name builds the translation key, and it is passed to the
  /// sponsor's Logo and SetLogo calls to pick the variant.
  /// </summary>
  public class SponsorLogo<T>
  {
    private VisualTreeAsset templatePrefab;
    public VisualElement Panel { get; set; }
    private Label Name { get; set; }
    private Image Logo { get; set; }
    private Button Button { get; set; }
    
    private Models.Sponsor.DisplaySponsor Sponsor { get; set; }
    
    // ReSharper disable once StaticMemberInGenericType
    private static string Template => "Sponsors/line-sponsors-logo-small";
    /// <summary>
    /// Each closed generic type has its own cached field per instance, but all of them load the
    /// same Resources path.
    /// </summary>
    private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

    public Action OnChooseImage { get; set; }

    private readonly Func<string, string> translate = item => LangHelper.GetPhrase("SponsorMediaEdit", item).LineBreaks();

    
    public SponsorLogo(VisualElement container, Models.Sponsor.DisplaySponsor sponsor)
    {
      Sponsor = sponsor;
      
      Panel = TemplatePrefab.CloneTree();
      
      
      Name = Panel.Q<Label>("line-sponsors-logo-text");
      // For Models.Sponsor.ILight the key becomes "LogoILight".
      Name.text = translate("Logo" + typeof(T).Name);
      
      Logo = Panel.Q<Image>("image-file-icon");
      // Shows the sponsor's current logo. If this is null, Valid stays false until a file is
      // chosen.
      Logo.image = sponsor.Logo<UnityEngine.Texture, T>();
      
      Button = Panel.Q<Button>("select-file-button");
      Button.RegisterCallback<ClickEvent>(_ =>
      {
        ChooseImage();
      });
      
      container.Add(Panel);
    }

    public bool Valid()
    {
      // Checks only that an image is present.
      return Logo.image != null;
    }
    
    public void SetSponsorLogo()
    {
      // Unity's bool conversion treats a null or destroyed texture as false.
      if(!Logo.image) return;
      
      // The as cast yields null if the image is a Texture that is not a Texture2D.
      Sponsor.SetLogo<T>(Logo.image as UnityEngine.Texture2D);
    }

    private void ChooseImage()
    {
      var extensions = new[] {
        new ExtensionFilter("Images", "png", "jpg", "jpeg"),
      };
            
      StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false, paths => {
              
        var path = paths.FirstOrDefault();
        
        // When the dialog returns no path, the shown logo and its error are left unchanged.
        if(path == null) return;
        
        var data = System.IO.File.ReadAllBytes(path);

        // The 2x2 size is only a starting size, because LoadImage replaces it with the decoded
        // image's dimensions.
        var logo = new UnityEngine.Texture2D(2, 2);
        logo.LoadImage(data);

        Logo.image = logo;
        
        // Fires only after a file has been loaded and shown, so the owner's handler sees the new
        // image when it calls Valid.
        OnChooseImage?.Invoke();
      });
    }
  }
}
