/*
 * Builds the general tab of a supplier editor, where the user edits the logo, name, finance level
 * and supplier type. The constructor fills the widgets from the supplier. Validate reports an
 * error per field, and Save writes the values back. When the chosen type differs from the one the
 * editor opened with, Save moves the supplier to the new type's collections in the shared App
 * memory and saved resources. It creates a new company, project and logo record, moves the active
 * contracts across, and then deletes the old company's records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtUI;
using HtmlAgilityPack;
using Helpers;
using Models.Suppliers.Brakes;
using Models.Suppliers.Gearbox;
using Models.Suppliers.Hydraulics;
using Models.Suppliers.Suspension;
using Newtonsoft.Json;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;
using Helpers.Save;
using SFB;
using Object = UnityEngine.Object;

namespace Scenes.Suppliers.SupplierItemEdit
{
    public class SupplierItemGeneralEdit : SupplierItemBaseEdit
    {
        /// <summary>
        /// Member names serve as translation keys for the line labels and as field keys in
        /// Validate, so renaming a member changes both.
        /// </summary>
        private enum Elements
        {
            Name,
            SupplierType,
            Finances
        }
        
        private VisualTreeAsset templatePrefab;
        private static string Template => "Suppliers/tab-suppliers-general";
        /// <summary>
        /// Loaded from Resources on first access and cached in templatePrefab, so later accesses
        /// reuse the same asset.
        /// </summary>
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        
        private static Memory Memory => App.memory;
        private static SavingResources SavingResources => App.runtime.Resources;
        
        private IDisplaySupplier Supplier { get; set; }

        private ErrorElement ErrorLogoElement { get; set; }
        
        private VisualElement PhotoContainerElement { get; set; }
        private Image PhotoElement { get; set; }
        private Button PhotoUploadButton { get; set; }
        
        private VisualElement GeneralLines { get; set; }
        private InputLineElement NameLineElement { get; set; }
        private SkillLineElement FinancesLineElement { get; set; }
        private DropdownLineElement<SupplierType> SupplierTypeElement { get; set; }
        private SupplierType CurrentSupplierType { get; set; }
        
        /// <summary>
        /// Looks the key up in the "SupplierGeneralEdit" phrase group and passes the result through
        /// LineBreaks before it is used as a label.
        /// </summary>
        private readonly Func<string, string> translate =
            item => LangHelper.GetPhrase(
                    "SupplierGeneralEdit",
                    item)
                .LineBreaks();
        

        /// <summary>
        /// Clones the template into Panel, fills every widget from the supplier, and only then
        /// attaches Panel to the container. supplierType is stored as CurrentSupplierType so Save
        /// can tell whether the user changed it.
        /// </summary>
        public SupplierItemGeneralEdit(VisualElement root, VisualElement container, IDisplaySupplier supplier, SupplierType supplierType)
        {
            Supplier = supplier;
            CurrentSupplierType = supplierType;
            Panel = TemplatePrefab.CloneTree();

            PhotoContainerElement = Panel.Q<VisualElement>("photo-container");
            PhotoElement = Panel.Q<Image>("supplier-photo");
            PhotoElement.image = supplier.Logo();
            
            ErrorLogoElement = new(PhotoContainerElement);
            
            PhotoUploadButton = PhotoContainerElement.Q<Button>();
            // Captured by the click handler and kept across clicks, so each new upload can destroy
            // the texture created by the previous one; the supplier's original logo is never held
            // here.
            Texture2D uploadedLogo = null;
            PhotoUploadButton.RegisterCallback<ClickEvent>(_ =>
            {
                var extensions = new[] {
                    new ExtensionFilter("Images", "png", "jpg", "jpeg")
                };
                StandaloneFileBrowser.OpenFilePanelAsync(
                    "Open File",
                    "",
                    extensions,
                    false,
                    paths =>
                    {
                        // FirstOrDefault yields null when no path comes back, and the handler then
                        // returns without touching the current image or error state.
                        string path = paths.FirstOrDefault();
                        if (path == null) return;
                        byte[] data = File.ReadAllBytes(path);
                        // The 2x2 size is only a starting size; LoadImage resizes the texture to
                        // the decoded image when it succeeds.
                        Texture2D texture = new Texture2D(2, 2);
                        bool loaded = texture.LoadImage(data);
                        // The previous upload is released before being replaced, so repeated
                        // uploads do not accumulate textures. The new texture is kept even if
                        // decoding failed, so the next upload destroys it too.
                        Object.Destroy(uploadedLogo);
                        uploadedLogo = texture;
                        // A failed decode clears the image. The error element is updated at once,
                        // and Validate reports the same message because it also checks for a null
                        // image.
                        PhotoElement.image = loaded ? texture : null;
                        ErrorLogoElement.SetError("Logo", PhotoElement.image == null ? "You need to upload a logo" : null);
                    });
            }, TrickleDown.NoTrickleDown);

            // The template's placeholder lines are removed so that only the three generated lines
            // remain.
            GeneralLines = Panel.Q<VisualElement>("tab-engine-general-lines");
            GeneralLines.Clear();

            NameLineElement = new(GeneralLines, translate($"{Elements.Name}"))
            {
                Value = Supplier.Name
            };
            // The allowed range is the runtime's MinLevel..MaxLevel, the same bounds Validate
            // checks.
            FinancesLineElement = new(GeneralLines, translate($"{Elements.Finances}"))
            {
                Value = Supplier.Finance,
                MinValue = App.runtime.MinLevel,
                MaxValue = App.runtime.MaxLevel
            };
            SupplierTypeElement = new(
                GeneralLines,
                translate($"{Elements.SupplierType}"));
            // The dropdown lists every SupplierType except Parts, Tyre and Engine, labelled with
            // the enum name. Save and AddCompany handle only Hydraulics, Suspension, Gearbox and
            // Brakes and throw ArgumentOutOfRangeException for any other value.
            SupplierTypeElement.AddValues(Enum
                .GetValues(typeof(SupplierType))
                .Cast<SupplierType>()
                .Where(item => item != SupplierType.Parts && item != SupplierType.Tyre && item != SupplierType.Engine)
                .Select(item => new Tuple<SupplierType, string>(
                    item,
                    $"{item}"))
                .ToList());
            // Preselects the type the editor opened with, so Save only migrates if the user picks
            // a different entry.
            SupplierTypeElement.Value = supplierType;
            
            container.Add(Panel);
        }

        /// <summary>
        /// Returns one tuple per field: a key, the element on which to show the error, and a
        /// message, where null means the field is valid. A blank or whitespace-only name and a
        /// missing logo get a text message. A finance value outside MinLevel..MaxLevel gets an
        /// empty string rather than null.
        /// </summary>
        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new()
            {
                new Tuple<string, BaseElement, string>(nameof(Elements.Name), NameLineElement, string.IsNullOrWhiteSpace(NameLineElement.Value) ? "The name cannot be empty" : null),
                new Tuple<string, BaseElement, string>(nameof(Elements.Finances), FinancesLineElement, FinancesLineElement.Value.IsBetween(App.runtime.MinLevel, App.runtime.MaxLevel) ? null : ""),
                new Tuple<string, BaseElement, string>("Logo", ErrorLogoElement, PhotoElement.image == null ? "You need to upload a logo" : null)
            };
        }

        /// <summary>
        /// The supplier's name, finance and logo are written first, because AddCompany copies Name
        /// and Finance from the supplier into the new company. The image is passed with an as-cast,
        /// so SetLogo receives null if the image is not a Texture2D.
        /// </summary>
        public override void Save()
        {
            Supplier.Name = NameLineElement.Value;
            Supplier.Finance = FinancesLineElement.Value;
            Supplier.SetLogo(PhotoElement.image as Texture2D);

            // When the type is unchanged the save ends here, and no records move between
            // collections.
            if (CurrentSupplierType == SupplierTypeElement.Value) return;
            
            // The project and the logo resource are read from the old type's collections before
            // AddCompany runs, because RemoveCompany deletes that logo record at the end. If no
            // resource matches the supplier's Id, logo is null and the new record gets a null
            // texture.
            var project = Supplier.CurrentProject;
            var logo = (CurrentSupplierType switch
            {
                SupplierType.Hydraulics     => SavingResources.HydraulicsLogos,
                SupplierType.Suspension     => SavingResources.SuspensionsLogos,
                SupplierType.Gearbox        => SavingResources.GearboxesLogos,
                SupplierType.Brakes         => SavingResources.BrakesLogos,
                _ => throw new ArgumentOutOfRangeException()
            }).FirstOrDefault(item => item.ExternalId == Supplier.Id);
            AddCompany(project, logo);
        }

        /// <summary>
        /// Migrates the supplier to the type selected in the dropdown. Example: a Brakes supplier
        /// with Id 5 changed to Gearbox gets a GearboxCompany, and AddWithAutoId returns its new
        /// id, say 12. A GearboxProject with CompanyId 12 is added, copying Quality and
        /// Reliability, along with a gearbox logo with ExternalId 12. The brakes contracts of
        /// component 5 are removed, and the active ones are re-added as gearbox contracts for
        /// component 12. Finally, the brakes project, company and logo for Id 5 are deleted.
        /// </summary>
        private void AddCompany(IDisplaySupplierProject project, SupplierLogoResource logo)
        {
            // The company is built from the same dropdown value as the switch below, so the
            // as-cast in each case matches the object created here.
            ISupplier company = SupplierTypeElement.Value switch
            {
                SupplierType.Hydraulics     => new HydraulicsCompany(),
                SupplierType.Suspension     => new SuspensionCompany(),
                SupplierType.Gearbox        => new GearboxCompany(),
                SupplierType.Brakes         => new BrakesCompany(),
                _ => throw new ArgumentOutOfRangeException()
            };
            company.Name = Supplier.Name;
            company.Finance = Supplier.Finance;

            switch (SupplierTypeElement.Value)
            {
                case SupplierType.Hydraulics:
                    // The id returned by AddWithAutoId links the project, the logo and the moved
                    // contracts to the new company.
                    var idHydraulics = Memory.HydraulicsCompanies.AddWithAutoId(company as HydraulicsCompany);
                    Memory.HydraulicsProjects.AddWithAutoId(new HydraulicsProject
                    {
                        CompanyId = idHydraulics,
                        Quality = project.Quality,
                        Reliability = project.Reliability
                    });
                    SavingResources.HydraulicsLogos.Add(new SupplierLogoResource
                    {
                        ExternalId = idHydraulics,
                        Texture = logo?.Texture
                    });
                    // Contracts are read under the old id and old type, and they are taken out
                    // before the old company is removed. RemoveCompany comes last, so the new
                    // records already exist when the old ones go.
                    var contractsHydraulics = RemoveContracts(Supplier.Id, CurrentSupplierType);
                    AddContracts(idHydraulics, SupplierTypeElement.Value, contractsHydraulics);
                    RemoveCompany(Supplier.Id, CurrentSupplierType);
                    break;
                case SupplierType.Suspension:
                    var idSuspension = Memory.SuspensionCompanies.AddWithAutoId(company as SuspensionCompany);
                    Memory.SuspensionProjects.AddWithAutoId(new SuspensionProject
                    {
                        CompanyId = idSuspension,
                        Quality = project.Quality,
                        Reliability = project.Reliability
                    });
                    SavingResources.SuspensionsLogos.Add(new SupplierLogoResource
                    {
                        ExternalId = idSuspension,
                        Texture = logo?.Texture
                    });
                    var contractsSuspension = RemoveContracts(Supplier.Id, CurrentSupplierType);
                    AddContracts(idSuspension, SupplierTypeElement.Value, contractsSuspension);
                    RemoveCompany(Supplier.Id, CurrentSupplierType);
                    break;
                case SupplierType.Gearbox:
                    var idGearbox = Memory.GearboxCompanies.AddWithAutoId(company as GearboxCompany);
                    Memory.GearboxProjects.AddWithAutoId(new GearboxProject
                    {
                        CompanyId = idGearbox,
                        Quality = project.Quality,
                        Reliability = project.Reliability
                    });
                    SavingResources.GearboxesLogos.Add(new SupplierLogoResource
                    {
                        ExternalId = idGearbox,
                        Texture = logo?.Texture
                    });
                    var contractsGearbox = RemoveContracts(Supplier.Id, CurrentSupplierType);
                    AddContracts(idGearbox, SupplierTypeElement.Value, contractsGearbox);
                    RemoveCompany(Supplier.Id, CurrentSupplierType);
                    break;
                case SupplierType.Brakes:
                    var idBrake = Memory.BrakesCompanies.AddWithAutoId(company as BrakesCompany);
                    Memory.BrakesProjects.AddWithAutoId(new BrakesProject
                    {
                        CompanyId = idBrake,
                        Quality = project.Quality,
                        Reliability = project.Reliability
                    });
                    SavingResources.BrakesLogos.Add(new SupplierLogoResource
                    {
                        ExternalId = idBrake,
                        Texture = logo?.Texture
                    });
                    var contractsBrake = RemoveContracts(Supplier.Id, CurrentSupplierType);
                    AddContracts(idBrake, SupplierTypeElement.Value, contractsBrake);
                    RemoveCompany(Supplier.Id, CurrentSupplierType);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Snapshots each active contract of the given component as a dictionary keyed by property
        /// name. The keys are TeamId, YearStart, YearEnd, Active (always true, since only active
        /// ones are selected), Salary and Sponsorship. It then removes every contract of that
        /// component, inactive ones included, so the inactive ones are not carried over. Contract
        /// ids are not part of the snapshot. It returns an empty list when the component has no
        /// active contracts.
        /// </summary>
        private static List<Dictionary<string, object>> RemoveContracts(int id, SupplierType type)
        {
            List<Dictionary<string, object>> oldContracts;
            switch (type)
            {
                case SupplierType.Hydraulics:
                    oldContracts = Memory.HydraulicsContracts
                        .Where(item => item.ComponentId == id && item.Active)
                        .Select(contract => new Dictionary<string, object>
                        {
                            { nameof(contract.TeamId), contract.TeamId },
                            { nameof(contract.YearStart), contract.YearStart },
                            { nameof(contract.YearEnd), contract.YearEnd },
                            { nameof(contract.Active), true },
                            { nameof(contract.Salary), contract.Salary },
                            { nameof(contract.Sponsorship), contract.Sponsorship }
                        })
                        .ToList();
                    Memory.HydraulicsContracts.RemoveAll(item => item.ComponentId == id);
                    break;
                case SupplierType.Suspension:
                    oldContracts = Memory.SuspensionContracts
                        .Where(item => item.ComponentId == id && item.Active)
                        .Select(contract => new Dictionary<string, object>
                        {
                            { nameof(contract.TeamId), contract.TeamId },
                            { nameof(contract.YearStart), contract.YearStart },
                            { nameof(contract.YearEnd), contract.YearEnd },
                            { nameof(contract.Active), true },
                            { nameof(contract.Salary), contract.Salary },
                            { nameof(contract.Sponsorship), contract.Sponsorship }
                        })
                        .ToList();
                    Memory.SuspensionContracts.RemoveAll(item => item.ComponentId == id);
                    break;
                case SupplierType.Gearbox:
                    oldContracts = Memory.GearboxContracts
                        .Where(item => item.ComponentId == id && item.Active)
                        .Select(contract => new Dictionary<string, object>
                        {
                            { nameof(contract.TeamId), contract.TeamId },
                            { nameof(contract.YearStart), contract.YearStart },
                            { nameof(contract.YearEnd), contract.YearEnd },
                            { nameof(contract.Active), true },
                            { nameof(contract.Salary), contract.Salary },
                            { nameof(contract.Sponsorship), contract.Sponsorship }
                        })
                        .ToList();
                    Memory.GearboxContracts.RemoveAll(item => item.ComponentId == id);
                    break;
                case SupplierType.Brakes:
                    oldContracts = Memory.BrakesContracts
                        .Where(item => item.ComponentId == id && item.Active)
                        .Select(contract => new Dictionary<string, object>
                        {
                            { nameof(contract.TeamId), contract.TeamId },
                            { nameof(contract.YearStart), contract.YearStart },
                            { nameof(contract.YearEnd), contract.YearEnd },
                            { nameof(contract.Active), true },
                            { nameof(contract.Salary), contract.Salary },
                            { nameof(contract.Sponsorship), contract.Sponsorship }
                        })
                        .ToList();
                    Memory.BrakesContracts.RemoveAll(item => item.ComponentId == id);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return oldContracts;
        }

        /// <summary>
        /// Creates one contract of the given type per snapshot, with ComponentId set to the new id.
        /// Each dictionary entry is applied through SetValue by key, and each contract is stored
        /// with a fresh auto id. With an empty list the loop body never runs, so even an
        /// unsupported type does not throw.
        /// </summary>
        private static void AddContracts(int id, SupplierType type, List<Dictionary<string, object>> contracts)
        {
            foreach (var contract in contracts)
            {
                switch (type)
                {
                    case SupplierType.Hydraulics:
                        var hydraulicsContract = new HydraulicsContract
                        {
                            ComponentId = id
                        };
                        foreach (var (key, value) in contract)
                        {
                            hydraulicsContract.SetValue(key, value);
                        }
                        Memory.HydraulicsContracts.AddWithAutoId(hydraulicsContract);
                        break;
                    case SupplierType.Suspension:
                        var suspensionContract = new SuspensionContract()
                        {
                            ComponentId = id
                        };
                        foreach (var (key, value) in contract)
                        {
                            suspensionContract.SetValue(key, value);
                        }
                        Memory.SuspensionContracts.AddWithAutoId(suspensionContract);
                        break;
                    case SupplierType.Gearbox:
                        var gearboxContract = new GearboxContract()
                        {
                            ComponentId = id
                        };
                        foreach (var (key, value) in contract)
                        {
                            gearboxContract.SetValue(key, value);
                        }
                        Memory.GearboxContracts.AddWithAutoId(gearboxContract);
                        break;
                    case SupplierType.Brakes:
                        var brakesContract = new BrakesContract()
                        {
                            ComponentId = id
                        };
                        foreach (var (key, value) in contract)
                        {
                            brakesContract.SetValue(key, value);
                        }
                        Memory.BrakesContracts.AddWithAutoId(brakesContract);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
        }

        /// <summary>
        /// Deletes the company with this Id from the given type's collections, together with its
        /// projects (matched on CompanyId) and its logo resources (matched on ExternalId).
        /// Contracts are not touched here; RemoveContracts handles them.
        /// </summary>
        private static void RemoveCompany(int id, SupplierType type)
        {
            switch (type)
            {
                case SupplierType.Hydraulics:
                    Memory.HydraulicsProjects.RemoveAll(item => item.CompanyId == id);
                    Memory.HydraulicsCompanies.RemoveAll(item => item.Id == id);
                    SavingResources.HydraulicsLogos.RemoveAll(item => item.ExternalId == id);
                    break;
                case SupplierType.Suspension:
                    Memory.SuspensionProjects.RemoveAll(item => item.CompanyId == id);
                    Memory.SuspensionCompanies.RemoveAll(item => item.Id == id);
                    SavingResources.SuspensionsLogos.RemoveAll(item => item.ExternalId == id);
                    break;
                case SupplierType.Gearbox:
                    Memory.GearboxProjects.RemoveAll(item => item.CompanyId == id);
                    Memory.GearboxCompanies.RemoveAll(item => item.Id == id);
                    SavingResources.GearboxesLogos.RemoveAll(item => item.ExternalId == id);
                    break;
                case SupplierType.Brakes:
                    Memory.BrakesProjects.RemoveAll(item => item.CompanyId == id);
                    Memory.BrakesCompanies.RemoveAll(item => item.Id == id);
                    SavingResources.BrakesLogos.RemoveAll(item => item.ExternalId == id);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
