/*
 * Stores an engine supplier's saved record and wraps it in a view object. The view turns the
 * record's stored strings into Unity colors, derives a sponsorship figure, manages logo textures,
 * and gathers the supplier's projects, contracts, orders and offers from the shared game state.
 * The view looks up the record by id when it is built and forwards name, finance, colors and dates
 * to it, so edits made through the view change the saved record itself. The collection properties
 * re-query App.memory on every access and build new view objects each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Helpers.Save;
using Models.Person.Driver;
using UnityEngine;

namespace Models.Suppliers.Engine
{
    /// <summary>
    /// Saved data for one engine supplier; colors are kept as HTML hex strings, and Colors maps
    /// shader property names to such strings.
    /// </summary>
    public class EngineCompany : ISupplier
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Finance { get; set; }
        public string CarOvalBgColor { get; set; }
        public string CarOvalTextColor { get; set; }
        public Dictionary<string, string> Colors { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Null until first read through DisplayEngineCompany, which fills it with the current game
        /// date.
        /// </summary>
        public Date LastInvestigatedDate { get; set; }
    }

    public class DisplayEngineCompany
    {
        public int Id { get; set; }
        /// <summary>
        /// Takes the game year when the view is built; a year passed to the constructor replaces it
        /// afterwards, and Contracts filters by this value.
        /// </summary>
        public int Year { get; set; } = App.memory.Date.Year;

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

        public Color Color
        {
            get
            {
                // The parse result is not checked, so an unreadable or null string yields whatever
                // the out value holds rather than an error.
                ColorUtility.TryParseHtmlString(Obj.CarOvalBgColor, out var bgColor);
                return bgColor;
            }
            // Stored as "#" plus six hex digits with the alpha channel dropped, so an alpha set
            // here does not survive a round trip.
            set => Obj.CarOvalBgColor = "#" + ColorUtility.ToHtmlStringRGB(value);
        }

        public Color TextColor
        {
            get
            {
                ColorUtility.TryParseHtmlString(Obj.CarOvalTextColor, out var textColor);
                return textColor;
            }
            set => Obj.CarOvalTextColor = "#" + ColorUtility.ToHtmlStringRGB(value);
        }
        
        /// <summary>
        /// Rebuilt on every read: each name becomes its shader property id, and each hex string
        /// goes through the same unchecked parse as Color.
        /// </summary>
        public Dictionary<int, Color> Colors => Obj.Colors
            .ToDictionary(pair => Shader.PropertyToID(pair.Key), 
                pair =>
                {
                    ColorUtility.TryParseHtmlString(pair.Value, out var color);
                    return color;
                });

        public int Sponsorship
        {
            get
            {
                var coefficient = App.memory.Conditions["Contract"]["Sponsorship"]
                    [ConditionType.Coefficients]["Engine"];
                // Finance scales the configured engine coefficient, and the last factor shrinks
                // the result the further Finance falls below 8. With Finance 8 that factor is 1,
                // so the result is 8 times the coefficient. Convert.ToInt32 rounds the double to
                // the nearest whole number, with halves going to the even one.
                return Convert.ToInt32(Finance * (double)coefficient *
                                       (1 - (8 - Finance) / App.runtime.MaxLevel));
            }
        }

        public Date LastInvestigatedDate
        {
            // Reading fills a missing date with the current game date and writes it into the saved
            // record, so the first read changes state.
            get => Obj.LastInvestigatedDate ?? (Obj.LastInvestigatedDate = App.memory.Date);
            set => Obj.LastInvestigatedDate = value;
        }

        public static T Icon<T>() where T : UnityEngine.Object =>
            Resources.Load<T>("Media/Icons/Factories/iEngine");

        /// <summary>
        /// Handles only Texture and Sprite; any other T, or no stored logo for this id and type,
        /// gives null. The stored SerializeTexture is cast to the requested type.
        /// </summary>
        public T Logo<T>(LogoType logoType = LogoType.Hl) where T : UnityEngine.Object
        {
            var logoItem = Logos.FirstOrDefault(item =>
                item.ExternalId == Id && item.LogoType == logoType);
            if (typeof(T) == typeof(Texture))
            {
                return (Texture)logoItem?.Texture as T;
            }

            if (typeof(T) == typeof(Sprite))
            {
                return (Sprite)logoItem?.Texture as T;
            }

            return null;
        }

        /// <summary>
        /// Replaces the texture of the existing entry for this id and logo type, or adds a new one,
        /// so each pair keeps a single entry in the shared list.
        /// </summary>
        public void SetLogo(Texture2D texture, LogoType logoType = LogoType.Hl)
        {
            var logoItem = Logos.FirstOrDefault(item =>
                item.ExternalId == Id && item.LogoType == logoType);
            if (logoItem == null)
            {
                Logos.Add(new EngineLogoResource
                {
                    ExternalId = Id,
                    Texture = new SerializeTexture(texture),
                    LogoType = logoType
                });
            }
            else
                logoItem.Texture = new SerializeTexture(texture);
        }
        
        
        public List<DisplayEngineProject> Projects => App.memory.EngineLevels
            .Where(item => item.EngineId == Id)
            .Select(item => new DisplayEngineProject(item.Id))
            .ToList();
        /// <summary>
        /// The last entry of Projects in stored order, or null when the company has none.
        /// </summary>
        public DisplayEngineProject CurrentProject => Projects.LastOrDefault();
        public EngineCompany Obj { get; set; }

        /// <summary>
        /// Static and shared by every company; entries are told apart by ExternalId.
        /// </summary>
        private static List<EngineLogoResource> Logos => App.runtime.Resources.EngineLogos;

        /// <summary>
        /// Lazy: the filter runs each time the sequence is enumerated, against the Year this view
        /// holds.
        /// </summary>
        public IEnumerable<DisplayEngineContract> Contracts => App.memory.EngineContracts
            .Where(item => item.ComponentId == Id && item.Active
                                                  && Year.IsBetween(item.YearStart, item.YearEnd, true))
            .Select(item => new DisplayEngineContract(item.Id));
        
        /// <summary>
        /// Each order is wrapped before filtering because its company is only reachable through the
        /// car engine's project; ToList runs the query at once.
        /// </summary>
        public IEnumerable<DisplayEngineOrder> Orders => App.memory.EngineOrders
            .Select(item => new DisplayEngineOrder(item.Id))
            .Where(item => item.CarEngine.Project.Company.Id == Id && !item.IsCompleted)
            .ToList();

        public IEnumerable<DisplayTeamEngineOffer> Offers => App.memory.TeamEngineOffers
            .Where(item => item.CounterpartyId == Id && item.Active)
            .Select(item => new DisplayTeamEngineOffer(item.Id));

        /// <summary>
        /// Looks up the year, then the company id, in the nested ban table. A missing entry gives a
        /// new empty dictionary that is not stored, so adding to it saves nothing.
        /// </summary>
        public Dictionary<string, int> Banned(int year)
        {
            var allEngineBanned = App.memory.EngineBanned;
            return allEngineBanned.ContainsKey(year) && allEngineBanned[year].ContainsKey(Id)
                ? allEngineBanned[year][Id]
                : new Dictionary<string, int>();
        }

        public DisplayEngineCompany(int engineId, int? year = null)
        {
            Id = engineId;
            // First throws when no company has this id.
            Obj = App.memory.EngineCompanies.First(x => x.Id == Id);
            if (year != null) Year = (int)year;
        }
    }
}
