// CarModel.cs
// Contains CarLod, CarRuntime, CarSponsorPlace and related data classes/helpers
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ExtUI;
using Helpers.ResourceDB;
using Models.Car;
using Models.Sponsor;
using UnityEngine;

namespace CarModel
{
    /// <summary>
    /// Builds fresh livery, tyre and helmet materials for one LOD car model and assigns them to its
    /// renderers, destroying the instances it made earlier when they are replaced.
    /// </summary>
    public class CarLod : MonoBehaviour
    {
        // lazy references to parts of the LOD model
        private MeshRenderer mesh;
        /// <summary>
        /// These fields are filled on first access by the property of the same name and reused
        /// afterwards.
        /// </summary>
        private MeshRenderer driver;
        private MeshRenderer frontWing;
        private MeshRenderer rearWing;
        private List<MeshRenderer> tyres;
        private MeshRenderer number;

        // internal runtime state
        private int id;
        /// <summary>
        /// Holds the id and parameters from the previous Initialize, which CarMaterial compares
        /// against to decide whether the current livery material can be reused.
        /// </summary>
        private BaseCarParameters parameters;

        // instantiated materials & textures
        private Material carMaterial;
        private Material tyreMaterial;
        private Material helmetMaterial;
        /// <summary>
        /// These are the mask textures made for the current carMaterial; they are destroyed
        /// together with it when a different livery is built.
        /// </summary>
        private readonly List<Texture> carTextures = new List<Texture>();

        // expose lazily-resolved child mesh renderers
        private MeshRenderer Mesh => mesh ?? (mesh = GetComponent<MeshRenderer>());

        private MeshRenderer Driver =>
            driver ?? (driver = transform.FindComponentByName<MeshRenderer>("Driver-LOD.+"));

        private MeshRenderer FrontWing =>
            frontWing ?? (frontWing = transform.FindComponentByName<MeshRenderer>("Car-FrontWing-LOD.+"));

        private MeshRenderer RearWing =>
            rearWing ?? (rearWing = transform.FindComponentByName<MeshRenderer>("Car-RearWing-LOD.+"));

        private List<MeshRenderer> Tyres =>
            tyres ?? (tyres = transform.FindComponentsByName<MeshRenderer>("WHEEL-[FR][LR]-LOD.+"));

        private MeshRenderer Number =>
            number ?? (number = transform.FindComponentByName<MeshRenderer>("Car-Number-LOD.+"));

        private void Start()
        {
            // add mesh colliders so LOD model can be hit
            gameObject.AddComponent<MeshCollider>();
            frontWing.gameObject.AddComponent<MeshCollider>();
            rearWing.gameObject.AddComponent<MeshCollider>();
        }

        /// <summary>
        /// The update calls run before id and parameters are stored, so CarMaterial compares
        /// against the previous call's values. On the first call carMaterial is null, so a new
        /// material is always built.
        /// </summary>
        public void Initialize(int carId, BaseCarParameters carParameters)
        {
            // update visual elements
            UpdateLivery(carId, carParameters.LiveryId, carParameters.LiveryColors);
            UpdateTyres(carParameters.TyreColor);
            UpdateHelmet(carParameters.HelmetId, carParameters.HelmetColors);
            UpdateNumber();

            // visibility
            Driver.transform.TrySetActive(carParameters.ShowDriver);

            id = carId;
            parameters = carParameters;
        }

        private void UpdateLivery(int carId, int liveryId, Dictionary<int, Color> colors)
        {
            // CarMaterial may hand back the current material, and the colors are reapplied either
            // way. Keys are shader property IDs, matching the int overload of SetColor.
            carMaterial = CarMaterial(carId, liveryId);

            foreach (var (key, color) in colors)
            {
                carMaterial.SetColor(key, color);
            }

            // assign material to each renderer
            Mesh.material = carMaterial;
            Driver.material = carMaterial;
            FrontWing.material = carMaterial;
            RearWing.material = carMaterial;
        }

        private void UpdateTyres(Color color)
        {
            // The previous instance is destroyed before being replaced, because each call
            // instantiates a new material.
            if (tyreMaterial != null)
            {
                DestroyImmediate(tyreMaterial);
            }

            tyreMaterial = TyreMaterial();
            // All wheels share this single instance, so one color applies to every tyre.
            tyreMaterial.SetColor(Shader.PropertyToID("_TireTypeColor"), color);

            foreach (var tyre in Tyres)
            {
                tyre.material = tyreMaterial;
            }
        }

        private void UpdateHelmet(int helmetId, Dictionary<int, Color> colors)
        {
            // The helmet uses material slot 1 of the driver renderer, so a renderer with fewer
            // than two slots has nothing to replace.
            if (Driver.materials.Length <= 1)
            {
                // no helmet material on this model
                return;
            }

            if (helmetMaterial != null)
            {
                DestroyImmediate(helmetMaterial);
            }

            helmetMaterial = HelmetMaterial(helmetId);

            foreach (var color in colors)
            {
                helmetMaterial.SetColor(color.Key, color.Value);
            }

            // Renderer.materials returns a copy of the array, so the slot is changed on that copy
            // and the array is assigned back.
            var driverMaterials = Driver.materials;
            driverMaterials[1] = helmetMaterial;
            Driver.materials = driverMaterials;
        }

        private void UpdateNumber()
        {
            if (Number == null)
            {
                return;
            }

            // The number object is always hidden on this LOD model whenever it exists.
            Number.transform.TrySetActive(false);
        }

        // --- Material / texture helpers ------------------------------------------------
        private Material CarMaterial(int carId, int liveryId)
        {
            // If we already created consistent material, re-use it
            if (carMaterial != null && id == carId && parameters.LiveryId == liveryId)
            {
                // Reused only when the car and livery both match the previous call; carMaterial
                // being null on the first call prevents reading the unset parameters.
                return carMaterial;
            }

            // destroy previous material (runtime)
            DestroyImmediate(carMaterial);

            // The old mask textures are destroyed and the list cleared, so it tracks only the new
            // material's textures.
            foreach (var texture in carTextures)
            {
                DestroyImmediate(texture);
            }

            carTextures.Clear();

            var mat = Instantiate(Resources.Load<Material>(
                $"{App.runtime.CarsPath}/Liveries/Car{carId}Livery"
            ));

            // For liveryId 2 and carId 5 the prefix is "L2Car5", and the mask for "_Color1Mask" is
            // loaded from ".../Livery-2/L2Car5/L2Car5-color1-Mask".
            var prefix = $"L{liveryId}Car{carId}";

            foreach (var (_, name, _) in CarRuntime.ColorNames)
            {
                // This takes the digits from the mask property name, for example "1" from
                // "_Color1Mask".
                var match = Regex.Match(name, @"\d+");
                if (!match.Success)
                {
                    continue;
                }

                var tex = Resources.Load<Texture>(
                    $"{App.runtime.CarsPath}/Liveries/Livery-{liveryId}/{prefix}/{prefix}-color{match.Value}-Mask"
                );

                // fallback: empty texture when no mask exists
                tex = tex != null ? Instantiate(tex) : new Texture2D(0, 0);
                // Every texture set on the material is tracked, including the 0x0 fallback, so
                // each is destroyed when the material is rebuilt.
                carTextures.Add(tex);

                mat.SetTexture(name, tex);
            }

            return mat;
        }

        private static Material TyreMaterial()
        {
            // Each call returns a new instance owned by the caller, which destroys it before
            // requesting another.
            return Instantiate(Resources.Load<Material>(
                App.runtime.CarsPath + "/Tire/Tire"
            ));
        }

        private static Material HelmetMaterial(int helmetId)
        {
            return Instantiate(Resources.Load<Material>(
                App.runtime.CarsPath + "/Helmet/Helmet"
            ));
        }
    }

    // ---------- Data holders ------------------------------------------------------
    public abstract class BaseCarParameters
    {
        public int LiveryId { get; set; }

        public int HelmetId { get; set; }

        /// <summary>
        /// Livery and helmet color keys are shader property IDs passed straight to
        /// Material.SetColor.
        /// </summary>
        public Color TyreColor { get; set; } = new Color();

        public Dictionary<int, Color> LiveryColors { get; set; } = new Dictionary<int, Color>();

        public Dictionary<int, Color> HelmetColors { get; set; } = new Dictionary<int, Color>();

        /// <summary>
        /// When false, sponsor places that have no contract are deactivated instead of showing
        /// their default texture.
        /// </summary>
        public bool ShowEmptyPlaces { get; set; }

        public bool ShowDriver { get; set; }

        /// <summary>
        /// Each tuple holds a place short name, a sponsor id passed to the DisplaySponsor
        /// constructor, and a color type.
        /// </summary>
        public List<Tuple<string, int, SponsorColorType>> SponsorContracts { get; set; }
            = new List<Tuple<string, int, SponsorColorType>>();

        /// <summary>
        /// Both subclasses turn their contract form into (place short name, sponsor, color type)
        /// tuples, which PlaceInitialize matches against each place's ShortName.
        /// </summary>
        public abstract List<Tuple<string, DisplaySponsor, SponsorColorType>> Sponsors();
    }

    public class CarParametersWithDisplayTypeSponsors : BaseCarParameters
    {
        /// <summary>
        /// This subclass declares its own SponsorContracts, which hides the base property of the
        /// same name, and its Sponsors reads only this list.
        /// </summary>
        public List<DisplaySponsorContract> SponsorContracts { get; set; }
            = new List<DisplaySponsorContract>();

        public override List<Tuple<string, DisplaySponsor, SponsorColorType>> Sponsors()
        {
            return SponsorContracts
                .Select(item => new Tuple<string, DisplaySponsor, SponsorColorType>(
                    item.Place.Name, item.Sponsor, item.ColorType))
                .ToList();
        }
    }

    public class CarParametersWithTupleTypeSponsors : BaseCarParameters
    {
        public override List<Tuple<string, DisplaySponsor, SponsorColorType>> Sponsors()
        {
            // A new DisplaySponsor is constructed from the stored id on every call.
            return SponsorContracts
                .Select(item => new Tuple<string, DisplaySponsor, SponsorColorType>(
                    item.Item1, new DisplaySponsor(item.Item2), item.Item3))
                .ToList();
        }
    }

    // ---------------- CarRuntime --------------------------------------------------------
    public class CarRuntime : MonoBehaviour
    {
        public int carId;
        private BaseCarParameters carParameters;
        private Car car;
        // color property names used by livery materials
        public static readonly List<Tuple<string, string, string>> ColorNames
            = new List<Tuple<string, string, string>>
            {
                new Tuple<string, string, string>("MainColor", "_Color1Mask", "_PaintColor1"),
                new Tuple<string, string, string>("AdditionalColor", "_Color2Mask", "_PaintColor2"),
                new Tuple<string, string, string>("AdditionalColor", "_Color3Mask", "_PaintColor3"),
            };

        private List<CarSponsorPlace> places;
        /// <summary>
        /// On first access, every child renderer found by this name gets a newly attached
        /// CarSponsorPlace; the list is then cached, so components are not added twice.
        /// </summary>
        private IEnumerable<CarSponsorPlace> Places => places ?? (places =
            transform.FindComponentsByName<MeshRenderer>(@"ad-place-.+").Select(item => item.transform)
                .Select(child => child.AddComponent<CarSponsorPlace>()).ToList());

        public static Dictionary<string, string> ReadColors(XElement element)
        {
            // This maps XML attribute names to shader color property names, defaulting to
            // "#FFFFFF" for a missing attribute. For example, an element with only
            // LiveryColor1="#FF0000" gives _PaintColor1 "#FF0000" and the other two colors
            // "#FFFFFF".
            IEnumerable<KeyValuePair<string, string>> e =
                new Dictionary<string, string>()
                {
                    {"LiveryColor1", "_PaintColor1"},
                    {"LiveryColor2", "_PaintColor2"},
                    {"LiveryColor3", "_PaintColor3"},
                }.Select(item => new KeyValuePair<string, string>(item.Value, element.Attribute(item.Key)?.Value ?? "#FFFFFF"));
            return e.ToDictionary(item => item.Key, item => item.Value);
        }

        /// <summary>
        /// Gets all available liveries (from folder structure)
        /// </summary>
        public static IEnumerable<CarLivery> Liveries => ResourceDB
            .GetFolder($"{App.runtime.CarsPath}/Liveries")
            .GetChildren("", ResourceItem.Type.Folder)
            .Select(item =>
            {
                // Only folders named "Livery-<digits>" are kept. They are sorted by number, and Id
                // is the 1-based position after sorting, so Livery-3 and Livery-10 get ids 1 and
                // 2.
                var match = Regex.Match(item.Name, "^Livery-(\\d+)$");
                return Tuple.Create(match.Success ? match.Groups[1].Value : null, item.Name);
            })
            .Where(item => item.Item1 != null)
            .OrderBy(item => Convert.ToInt32(item.Item1))
            .Select((item, index) => new CarLivery
            {
                Id = ++index,
                Name = item.Item2,
                Icon = Resources.Load<Sprite>("UI/Images/Icons/def/iTeam"),
            });

        // -------------------------------------------------------------------------
        public void Initialize(BaseCarParameters parameters)
        {
            // The parameters are stored first because PlaceInitialize and UpdateLiveryColor read
            // them from this field.
            carParameters = parameters;
            // ensure Car exists on the transform chain
            Transform child = transform.FindComponentByName<Transform>("Car");
            car = child.GetComponent<Car>();
            // An existing Car on the "Car" child is reused, so repeated Initialize calls do not
            // add a second one.
            if (car == null) car = child.AddComponent<Car>();
            car.Initialize(carId, carParameters);
            // Places are set up after the car, from the sponsor list of the same parameters.
            PlaceInitialize();
        }

        public void UpdatePlace(string placeName, Texture texture, Color color)
        {
            // Every place with the given short name is updated, such as both the left and right
            // places of one letter.
            foreach (var place in Places.Where(item => item.ShortName == placeName))
            {
                place.SetTexture(texture);
                place.SetColor(color);
            }
        }

        public void UpdatePlaceColor(string placeName, Color color)
        {
            foreach (var place in Places.Where(item => item.ShortName == placeName))
            {
                place.SetColor(color);
            }
        }

        public void UpdateLiveryColor(int colorId, Color color)
        {
            // ensure key exists
            if (!carParameters.LiveryColors.ContainsKey(colorId))
            {
                carParameters.LiveryColors.Add(colorId, color);
            }
            // A new color id is added and an existing one overwritten, then everything is
            // re-applied through Initialize with the cloned parameters.
            carParameters.LiveryColors[colorId] = color;
            Initialize(carParameters.Clone());
        }

        private void PlaceInitialize()
        {
            // The sponsor list is built once here and shared by all places in the loop.
            var sponsors = carParameters.Sponsors();
            foreach (var place in Places)
            {
                // This is null when no contract names this place, and CarSponsorPlace.Initialize
                // then hides the place or shows its default texture.
                var contract = sponsors.FirstOrDefault(item => item.Item1 == place.ShortName);
                place.Initialize(contract, carParameters.ShowEmptyPlaces);
            }
        }
    }

    public class CarSponsorPlace : MonoBehaviour
    {
        public bool canBeSelected = true;
        private Texture defaultTexture;
        /// <summary>
        /// The renderer is looked up again on every access rather than cached.
        /// </summary>
        private MeshRenderer Mesh => GetComponent<MeshRenderer>();
        /// <summary>
        /// The default texture is chosen by short name, for example
        /// ".../Ad-places/Textures/Sponsor-A" for place "A", and is loaded once per place.
        /// </summary>
        private Texture DefaultTexture => defaultTexture ?? (defaultTexture = Resources.Load<Texture>(
            App.runtime.CarsPath + "/Ad-places/Textures/Sponsor-" + ShortName));

        private void Awake()
        {
            // Awake runs as soon as CarRuntime attaches this component, so every place gets a
            // BoxCollider right away.
            transform.AddComponent<BoxCollider>();
        }

        public void Initialize(Tuple<string, DisplaySponsor, SponsorColorType> contract, bool showEmpty)
        {
            // The place is activated first so that one hidden by an earlier call becomes visible
            // again; it is hidden only when there is no contract and showEmpty is false.
            transform.TrySetActive(true);

            if (contract == null && !showEmpty)
            {
                transform.TrySetActive(false);
            }

            // Choose logo for the specified color type.
            Texture texture = null;
            if (contract != null)
            {
                // The Light color type selects the ILight logo, and every other value selects the
                // IDark logo.
                texture = contract.Item3 == SponsorColorType.Light
                    ? contract.Item2.Logo<Texture, ILight>()
                    : contract.Item2.Logo<Texture, IDark>();
            }

            SetTexture(texture);
        }

        public string ShortName
        {
            get
            {
                // The capture is the single word character after "ad-place-", so "ad-place-A-L"
                // gives "A"; a name that does not match gives null.
                var match = new Regex(@"ad-place-([\w])").Match(name);
                return match.Success ? match.Groups[1].Value : null;
            }
        }

        /// <summary>
        /// Full name e.g. "ad-place-X-L"
        /// </summary>
        public string Name
        {
            get
            {
                // This returns the "ad-place-X-L/R" part of the object name, or the whole name
                // when it does not match.
                var match = new Regex(@"ad-place-[\w]-[LR]").Match(name);
                return match.Success ? match.Value : name;
            }
        }

        /// <summary>
        /// Angle for certain sides of car
        /// </summary>
        public float Angle
        {
            get
            {
                var match = new Regex(@"ad-place-[\w]-([LR])").Match(name);

                // The side letter selects the angle: "ad-place-B-L" gives 80, "ad-place-B-R" gives
                // 250, and a name without a side gives 0.
                return (match.Success ? match.Groups[1].Value : null) switch
                {
                    "L" => 80,
                    "R" => 250,
                    _ => 0
                };
            }
        }

        // apply a texture to the component's renderer
        public void SetTexture(Texture texture)
        {
            // A null texture, which happens when there is no contract, falls back to the place's
            // default sponsor texture.
            if (texture is null)
            {
                texture = DefaultTexture;
            }

            // Reading Renderer.material gives this renderer its own material copy, so texture and
            // color changes affect only this place.
            Mesh.material.mainTexture = texture;
        }

        public void SetColor(Color color)
        {
            Mesh.material.color = color;
        }
    }
}
