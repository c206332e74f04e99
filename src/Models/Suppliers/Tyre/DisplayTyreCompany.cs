/*
 * Wraps one stored TyreCompany, found by id in App.memory, and derives views from it: sponsorship
 * from a contract coefficient times finance, projects and in-year active contracts filtered from
 * global lists, and logo and icon assets. Name, Finance and LastInvestigatedDate read and write
 * the stored record directly. Logos come first from a runtime list of textures keyed by company id
 * and fall back to Resources assets named after the company. Year starts as the current game year
 * and decides which contracts are listed.
 */
using ExtUI;
using Helpers.Save;
using Models.Team;
using Models.Weekend;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Models.Suppliers.Tyre
{
    public class DisplayTyreCompany
    {
        public int Id { get; set; }

        public string Name
        {
            get => Obj.Name;
            set => Obj.Name = value;
        }

        public int Finance
        {
            get => Obj.Finance;
            set => Obj.Finance = value;
        }

        /// <summary>
        /// Multiplies the Tyre coefficient under Contract/Sponsorship by Finance, and
        /// Convert.ToInt32 rounds to the nearest even integer on halves. For example, a coefficient
        /// of 0.5 and a finance of 101 give 50.5, which becomes 50.
        /// </summary>
        public int Sponsorship => System.Convert.ToInt32((double)App.memory.Conditions["Contract"]["Sponsorship"][ConditionType.Coefficients]["Tyre"] * this.Finance);

        /// <summary>
        /// The initializer runs during construction, and the constructor then replaces it when a
        /// year is passed.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;

        /// <summary>
        /// Builds a new list of wrappers on every read, so changes made to the returned list are
        /// not kept.
        /// </summary>
        public List<DisplayTyreProject> Projects => App.memory.TyreProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayTyreProject(item.Id)).ToList();

        /// <summary>
        /// Takes the last project for this company in the order of App.memory.TyreProjects, or null
        /// when the company has none.
        /// </summary>
        public DisplayTyreProject CurrentProject => App.memory.TyreProjects.Where(item => item.CompanyId == Id).Select(item => new DisplayTyreProject(item.Id)).LastOrDefault();

        public TyreCompany Obj { get; set; }
        
        public T Logo<T>() where T : Object
        {
            // A stored logo is used only when T is Texture or Sprite. Any other T, or a missing
            // entry, falls through to the asset path below.
            var supplierLogo = Logos.FirstOrDefault(item => item.ExternalId == Id);

            if (supplierLogo != null && typeof(T) == typeof(Texture)) return (Texture)supplierLogo.Texture as T;
            if (supplierLogo != null && typeof(T) == typeof(Sprite)) return (Sprite)supplierLogo.Texture as T;

            // Spaces in Name become underscores, so a name "A B" gives the path ending in
            // LT-A_B-H-L. Resources.Load returns null when no asset exists at that path.
            return Resources.Load<T>($"Media/Logo/LogoTyre/LT-{Name.Replace(" ", "_")}-H-L");
        }

        public void SetLogo(Texture2D texture)
        {
            var supplierLogo = Logos.FirstOrDefault(item => item.ExternalId == Id);

            // Keeps at most one entry per company id by replacing the texture of an existing entry
            // instead of adding a second one.
            if (supplierLogo == null)
                Logos.Add(new SupplierLogoResource() { ExternalId = Id, Texture = new (texture) });
            else
                supplierLogo.Texture = new(texture);
        }

        /// <summary>
        /// Uses the same name-to-path rule as Logo but with the -Ico suffix, and never consults the
        /// runtime logo list.
        /// </summary>
        public T Icon<T>() where T : Object => Resources.Load<T>($"Media/Logo/LogoTyre/LT-{Name.Replace(" ", "_")}-Ico");


        /// <summary>
        /// Lists only active contracts for this company whose start-to-end years include Year, as
        /// IsBetween decides.
        /// </summary>
        public IEnumerable<DisplayTyreContract> Contracts => App.memory.TyreContracts.Where(item => item.TyreId == Id && item.Active && Year.IsBetween(item.YearStart, item.YearEnd)).Select(item => new DisplayTyreContract(item.Id)).ToList();

        public Date LastInvestigatedDate
        {
            // Reading has a side effect: a null stored date is filled with the current game date
            // and written back to Obj.
            get => Obj.LastInvestigatedDate ??= App.memory.Date;
            set => Obj.LastInvestigatedDate = value;
        }
        
        /// <summary>
        /// Static, so every wrapper shares the same list, which is held in App.runtime rather than
        /// in App.memory.
        /// </summary>
        private static System.Collections.Generic.List<Helpers.Save.SupplierLogoResource> Logos => App.runtime.Resources.TyreLogos;

        public DisplayTyreCompany(int id, int? year = null)
        {
            Id = id;
            // Obj is null when no company has this id, so the id must exist before Name, Finance
            // or LastInvestigatedDate are used.
            Obj = App.memory.TyreCompanies.FirstOrDefault(item => item.Id == id);

            if (year != null) Year = year.Value;
        }
    }
}
