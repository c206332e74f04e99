/*
 * Renders a team's car into a UI image by driving a 3D scene. UpdateImage finds the SponsorsScene
 * object and reuses or replaces the car model on its platform. It applies the team's livery,
 * colours and sponsor contracts, then points the scene camera at a shared render texture and shows
 * that texture. The constructor only builds the panel, so the image stays empty until UpdateImage
 * runs.
 */
using CarModel;
using ExtUI;
using Helpers;
using Models.Team;
using UnityEngine;
using UnityEngine.UIElements;


namespace Scenes.Teams.TeamItemEdit.TeamItemMediaEditContent
{
    public class TeamCarImage
    {
        private VisualElement Panel { get; set; }

        private static string Template => "Teams/teams-car-image";

        private VisualTreeAsset _templatePrefab;
        
        private VisualTreeAsset TemplatePrefab => _templatePrefab ?? (_templatePrefab = Resources.Load<VisualTreeAsset>(Template));
        
        private Image Image { get; set; }
        
        private DisplayTeam Team { get; set; }
        
        /// <summary>
        /// Static, so every instance shares one car and one render texture, and the latest
        /// UpdateImage call decides what all of them show.
        /// </summary>
        private static CarRuntime _carRuntime;

        private static RenderTexture _renderTexture;

        public TeamCarImage(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Panel = TemplatePrefab.CloneTree();

            Team = team;

            Image = Panel.Q<Image>("teams-car-image");
            
            container.Add(Panel);
        }

        public void UpdateImage()
        {
            var carModel = Team.CarModelHistory;

            var sponsorsScene = GameObject.Find("SponsorsScene");

            var platform = sponsorsScene.transform.FindComponentByName<Transform>("car-sponsors-platform");

            // The first call adopts a CarModel already on the platform. A car with a different id
            // is destroyed; after DestroyImmediate, Unity's null check below is true, so a
            // replacement is instantiated.
            if (_carRuntime == null) _carRuntime = platform.FindComponentByName<CarRuntime>("CarModel");

            if (_carRuntime != null && _carRuntime.carId != carModel.CarModel) Object.DestroyImmediate(_carRuntime.gameObject);

            if (_carRuntime == null) _carRuntime = CarHelper.Instantiate(carModel.CarModel, platform);

            CarParametersWithDisplayTypeSponsors parameters = new()
            {
                LiveryId = carModel.Livery,
                LiveryColors = Team.Colors,
                ShowEmptyPlaces = false,
                SponsorContracts = Team.SponsorContracts,
            };
            
            _carRuntime.Initialize(parameters);

            // Allocated once at 1200x800 and reused by every later call.
            _renderTexture ??= RenderTexture.GetTemporary(1200, 800);
            
            var sponsorsCamera = sponsorsScene.transform.FindComponentByName<Camera>("Main Camera");
            
            sponsorsCamera.targetTexture = _renderTexture;

            sponsorsCamera.fieldOfView = 45;

            sponsorsCamera.transform.localPosition = new(-11, 5, -1);

            // The rotation is reset before turning -45 degrees about Y, so repeated calls don't
            // accumulate turns.
            platform.localRotation = new();

            platform.Rotate(new(0, -45, 0));

            Image.image = sponsorsCamera.targetTexture;
        }
    }
}
