/*
 * Builds the General tab: a year input limited to 1900–3000 and a retire-coefficient slider
 * limited to 0.5–1, both seeded from App.memory. Save writes the year, the reference year and the
 * coefficient. If the year changed, Save moves the year fields of the listed contracts, projects,
 * championships, stats, finances and race events by the same offset. Each record thus keeps its
 * distance to the current year. Driver and team reputations are rebuilt as a single entry at the
 * new date, and driver stats from the new year onward are dropped.
 */
using ExtUI;
using Helpers;
using Models;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.GameSettings.GameSettingsItemEdit
{
    public class GameSettingsItemGeneralEdit : GameSettingsItemBaseEdit
    {
        private enum Elements
        {
            CurrentYear,
            RetireCoefficient,
        }
        
        private static string Template => "GameSettings/tab-game-settings-general";
        
        private VisualTreeAsset templatePrefab;

        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        
        private IntegerInputLineElement CurrentYear { get; set; }
        
        private CustomHorizontalSliderLineElement RetireCoefficient { get; set; }
        
        private readonly System.Func<string,string> translate = item => LangHelper.GetPhrase("GameSettingsGeneralEdit", item).LineBreaks();
        
        public GameSettingsItemGeneralEdit(VisualElement root, VisualElement container)
        {
            Panel = TemplatePrefab.CloneTree();
            
            var lines = Panel.Q<VisualElement>("tab-game-settings-general-lines");
            
            lines.Clear();
            
            CurrentYear =
                new IntegerInputLineElement(lines, translate($"{Elements.CurrentYear}"))
                {
                    MinValue = 1900,
                    MaxValue = 3000,
                    Value = Memory.Date.Year
                };
            
            // The slider's track runs from 0 to 50, while its value is kept between 0.5 and 1.
            RetireCoefficient =
                new CustomHorizontalSliderLineElement(lines, translate($"{Elements.RetireCoefficient}"))
                {
                    SliderMinValue = 0,
                    SliderMaxValue = 50,
                    MinValue = 0.5,
                    MaxValue = 1,
                    Value = Memory.RetireCoeff
                    
                };
            
            container.Add(Panel);
        }

        /// <summary>
        /// Shifts a year so its offset from the current year is kept. For example, with current
        /// 2000, new 2010 and a stored 2003: 2010 - (2000 - 2003) = 2013. int.MinValue and
        /// int.MaxValue are returned unchanged, so those marker values are never shifted.
        /// </summary>
        private static int NormalizeYear(int currentYear, int newYear, int normalizedYear)
        {
            if (normalizedYear is int.MinValue or int.MaxValue) return normalizedYear;

            return newYear - (currentYear - normalizedYear);
        }
        
        public override void Save()
        {
            // The old year must be read before Memory.Date.Year is overwritten, since every offset
            // below is computed from it.
            var currectYear = Memory.Date.Year;
            var newYear = CurrentYear.Value;

            Memory.Date.Year = CurrentYear.Value;
            Memory.ReferenceYear = CurrentYear.Value;
            Memory.RetireCoeff = RetireCoefficient.Value;
            
            // An unchanged year leaves all records, reputations and stats as they are.
            if (newYear == currectYear) return;
            
            // Every shift below uses the captured old and new years, so the order of these loops
            // does not change the results.
            foreach (var item in Memory.ManagerContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }

            foreach (var item in Memory.ChassisProjects)
            {
                item.Year = NormalizeYear(currectYear, newYear, item.Year);
            }
            
            foreach (var item in Memory.Drivers)
            {
                // The current reputation is read through the double cast before it is replaced.
                // The new history holds that value as its only change, keyed by Memory.Date, whose
                // year is already the new one.
                item.Reputation = new()
                {
                    Changes = new()
                    {
                        { Memory.Date, (double)item.Reputation }
                    }
                };
            }

            foreach (var item in Memory.DriverContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }

            foreach (var item in Memory.DriverChampionships)
            {
                item.Year = NormalizeYear(currectYear, newYear, item.Year);
            }
            
            foreach (var item in Memory.DriverStats)
            {
                item.Year = NormalizeYear(currectYear, newYear, item.Year);
            }

            // This runs after the shift. With old 2000 and new 2010, stats for 2000 become 2010
            // and are removed, so only seasons before the new year remain.
            Memory.DriverStats.RemoveAll(item => item.Year >= newYear);

            foreach (var item in Memory.StaffContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.SponsorContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.BrakesContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.EngineContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.EngineLevels)
            {
                item.Year = NormalizeYear(currectYear, newYear, item.Year);
            }
            
            foreach (var item in Memory.GearboxContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.HydraulicsContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.SuspensionContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }
            
            foreach (var item in Memory.TyreContracts)
            {
                item.YearStart = NormalizeYear(currectYear, newYear, item.YearStart);
                item.YearEnd = NormalizeYear(currectYear, newYear, item.YearEnd);
            }

            // Team reputations are reset the same way as driver reputations, to one entry at the
            // new date.
            foreach (var item in Memory.AllTeams)
            {
                item.Reputation = new()
                {
                    Changes = new()
                    {
                        { Memory.Date, (double)item.Reputation }
                    }
                };
            }

            foreach (var item in Memory.Finances)
            {
                // Only the Year inside FinancePeriod moves. Its other fields stay as they are.
                item.FinancePeriod.Year = NormalizeYear(currectYear, newYear, item.FinancePeriod.Year);
            }
            
            foreach (var item in Memory.TeamChampionships)
            {
                item.Year = NormalizeYear(currectYear, newYear, item.Year);
            }
            
            foreach (var item in Memory.RaceEvents)
            {
                // The race event's own date object has its year shifted in place.
                item.Date.Year = NormalizeYear(currectYear, newYear, item.Date.Year);
            }
        }
    }
}
