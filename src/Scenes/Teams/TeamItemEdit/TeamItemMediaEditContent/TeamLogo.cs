/*
 * Lets the user replace a team's logo with an image file. TeamLogoLarge and TeamLogoSmall each
 * build a row from their own template with a fixed size, 500x100 or 100x100. Their colored flag
 * picks both the label phrase and which existing logo is previewed. The shared base opens a file
 * dialog on click and shows the loaded picture in the preview. Nothing reaches the team until
 * SetTeamLogo passes the previewed texture on with the row's size and flag.
 */
using System;
using SFB;
using System.Linq;
using Helpers;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;
using static System.IO.File;
using static ExtUI.StringExtensions;

namespace Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent
{
    public class TeamLogoLarge : TeamLogo
    {
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Teams/line-teams-logo-large";

        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private readonly Func<string, string> translate = (item) => LangHelper.GetPhrase("TeamMediaEdit", item).LineBreaks();
        
        public TeamLogoLarge(VisualElement container, DisplayTeam team, bool colored = false)
        {
            Team = team;
            // These sizes are used both for the Team.Logo preview and for Team.SetLogo when
            // saving.
            Width = 500;
            Height = 100;
            Colored = colored;
            
            Panel = TemplatePrefab.CloneTree();

            Name = Panel.Q<Label>("line-teams-logo-text");
            // The phrase key is BigLogo or BigLogoColored.
            Name.text = translate("BigLogo" + (colored ? "Colored" : ""));
            
            Logo = Panel.Q<Image>("image-file-icon");
            Logo.image = team.Logo<Texture>(Width, colored);
            
            Button = Panel.Q<Button>("select-file-button");
            
            Button.RegisterCallback<ClickEvent>(_ => ChooseImage());
            
            container.Add(Panel);
        }
    }
    
    public class TeamLogoSmall : TeamLogo
    {
        private VisualTreeAsset templatePrefab;
        
        private static string Template => "Teams/line-teams-logo-small";

        private VisualTreeAsset TemplatePrefab => templatePrefab ?? (templatePrefab = Resources.Load<VisualTreeAsset>(Template));

        private readonly Func<string, string> translate = (item) => LangHelper.GetPhrase("TeamMediaEdit", item).LineBreaks();
        
        public TeamLogoSmall(VisualElement container, DisplayTeam team, bool colored = false)
        {
            Team = team;
            // Square counterpart of the large logo's 500x100.
            Width = 100;
            Height = 100;
            Colored = colored;
            
            Panel = TemplatePrefab.CloneTree();

            Name = Panel.Q<Label>("line-teams-logo-text");
            Name.text = translate("SmallLogo" + (colored ? "Colored" : ""));
            
            Logo = Panel.Q<Image>("image-file-icon");
            Logo.image = team.Logo<Texture>(Width, colored);
            
            Button = Panel.Q<Button>("select-file-button");
            
            Button.RegisterCallback<ClickEvent>(_ => ChooseImage());
            
            container.Add(Panel);
        }
    }

    public abstract class TeamLogo
    {
        protected VisualElement Panel { get; set; }

        protected Label Name { get; set; }

        protected Image Logo { get; set; }

        protected Button Button { get; set; }

        protected DisplayTeam Team { get; set; }

        protected uint Width { get; set; }
        
        protected uint Height { get; set; }
        
        protected bool Colored { get; set; }

        public void SetTeamLogo()
        {
            // Unity's object-to-bool conversion is false for a missing texture, so the team's logo
            // is left unchanged.
            if (!Logo.image)
            {
                return;
            }

            Team.SetLogo(Width, Height, Colored, Logo.image as Texture2D);
        }
        
        protected void ChooseImage()
        {
            var extensions = new[]
            {
                new ExtensionFilter("Images", "png", "jpg", "jpeg")
            };

            // Allows a single selection with no starting directory. An empty result gives a null
            // path and leaves the preview as it was.
            StandaloneFileBrowser.OpenFilePanelAsync("Open File", "", extensions, false, paths =>
            {
                var path = paths.FirstOrDefault();
                    
                if (path == null)
                {
                    return;
                }
                    
                var fileContent = ReadAllBytes(path);
                // The 2x2 size is only initial; LoadImage resizes the texture to the size of the
                // PNG or JPEG data.
                var texture = new Texture2D(2, 2);
                texture.LoadImage(fileContent);
                Logo.image = texture;
            });
        }
    }
}
