/*
 * Builds the contract-details popup for one sponsor and team, and turns the places picked in it
 * into new sponsor contracts. The constructor fills the panel: ContractDetails computes the
 * sponsor's total Sponsorship, then adds the funding bar, the slot checkboxes and the duration
 * dropdown. Each slot toggle rebuilds the Places map of place id to price through PlacePrice and
 * Remains, then refreshes the funding bar and which slots stay enabled. Show attaches the button
 * callbacks and save or cancel detaches them, so Show must run before the buttons respond. After
 * save, the owner reads Contracts() to get one contract per chosen place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Generators.Queue.Actions;
using Helpers;
using UnityEngine;
using UnityEngine.UIElements;
using Models;
using Models.Sponsor;
using Models.Team;
using Scenes.Elements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSponsorsEditContent.Popups
{
    public class TeamItemContractDetailsPopup
    {
        private enum Elements
        {
            Sponsorship,
            Funding,
            Slots,
            Duration,
            ContractDetailsTitle,
        }

        /// <summary>
        /// Memory, Date and SearchCondition are read from App.memory on every access, so they
        /// always reflect its current state.
        /// </summary>
        private static Memory Memory => App.memory;

        private static Date Date => Memory.Date;

        private static ConditionValues SearchCondition => Memory.Conditions["Sponsor"]["Search"];

        private VisualElement Panel { get; set; }
        
        private Button SaveButton { get; set; }

        private Button CancelButton { get; set; }

        private DisplayTeam Team { get; set; }

        private DisplaySponsor Sponsor { get; set; }

        private ValueLineElement SponsorshipLineElement { get; set; }
        
        private ProgressbarLineElement FundingLineElement { get; set; }
        
        private SlotsLineElement SlotsLineElement { get; set; }
        
        private DropdownLineElement<SponsorSearchType> DurationLineElement { get; set; }
        
        public Action SaveButtonClicked { get; set; }

        public Action CancelButtonClicked { get; set; }

        private readonly Func<string, string> translate = item =>
            Helpers.LangHelper.GetPhrase("TeamSponsorContractDetailsPopup", $"{item}").LineBreaks();
        
        /// <summary>
        /// Maps each chosen sponsor place id to the part of Sponsorship given to it. The prices
        /// together never exceed Sponsorship, because PlacePrice caps each one at Remains.
        /// </summary>
        private readonly Dictionary<int, int> Places = new();
        
        private int Sponsorship { get; set; }
        
        /// <summary>
        /// The root parameter is not read here. The heading is filled before ContractDetails runs,
        /// and the buttons are only looked up; their callbacks are attached later, in Show.
        /// </summary>
        public TeamItemContractDetailsPopup(VisualElement root, VisualElement element, DisplayTeam team, int sponsorId)
        {
            Panel = element;

            Team = team;

            Sponsor = new DisplaySponsor(sponsorId);
            
            var name = Sponsor.Name;
            
            var titleElement = Panel.Q<Label>("contract-details-heading");
            titleElement.text = translate($"{Elements.ContractDetailsTitle}").Format(new Dictionary<string, object>
            {
                {"Name", name}
            });

            ContractDetails();
            
            SaveButton = Panel.Q<Button>("save-button");

            CancelButton = Panel.Q<Button>("back-button");
        }
        
        private void AddCallbacks()
        {
            SaveButton.RegisterCallback<ClickEvent>(OnSaveButtonClicked);
            
            CancelButton.RegisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        private void RemoveCallbacks()
        {
            SaveButton.UnregisterCallback<ClickEvent>(OnSaveButtonClicked);
            
            CancelButton.UnregisterCallback<ClickEvent>(OnCancelButtonClicked);
        }

        /// <summary>
        /// Hides both the panel and its parent, detaches the callbacks, and only then notifies the
        /// owner.
        /// </summary>
        private void OnSaveButtonClicked(ClickEvent evt)
        {
            Panel.parent.AddToClassList("hide__display");
            
            Panel.AddToClassList("hide__display");
            
            RemoveCallbacks();
            
            SaveButtonClicked?.Invoke();
        }

        /// <summary>
        /// Unlike save, this hides only the panel and leaves its parent visible, and it notifies
        /// the owner before detaching the callbacks.
        /// </summary>
        private void OnCancelButtonClicked(ClickEvent evt)
        {
            Panel.AddToClassList("hide__display");
            
            CancelButtonClicked?.Invoke();
            
            RemoveCallbacks();
        }
        
        /// <summary>
        /// Builds one active contract per entry in Places, using the place's price as Sponsorship.
        /// The duration choice sets the years relative to the current year Y: CurrentSeason gives Y
        /// to Y, NextSeason gives Y+1 to Y+1, and TwoSeason gives Y to Y+1. Any other dropdown
        /// value throws.
        /// </summary>
        public List<SponsorContract> Contracts()
        {
            return Places.Select(item => new SponsorContract
            {
                SponsorId = Sponsor.Id,
                TeamId = Team.Id,
                PlaceId = item.Key,
                ColorType = SponsorColorType.Light,
                Sponsorship = item.Value,
                YearEnd = Memory.Date.Year + DurationLineElement.Value switch
                {
                    SponsorSearchType.CurrentSeason => 0,
                    SponsorSearchType.NextSeason => 1,
                    SponsorSearchType.TwoSeason => 1,
                    _ => throw new ArgumentOutOfRangeException()
                },
                YearStart = Memory.Date.Year + DurationLineElement.Value switch
                {
                    SponsorSearchType.CurrentSeason => 0,
                    SponsorSearchType.NextSeason => 1,
                    SponsorSearchType.TwoSeason => 0,
                    _ => throw new ArgumentOutOfRangeException()
                },
                Active = true
            }).ToList();
        }

        private void ContractDetails()
        {
            var container = Panel.Q<VisualElement>("contract-details-content-container");
            
            container.Clear();

            // Total sponsorship is Finance × MaxSponsorship × (1 − (8 − Finance) / MaxLevel). For
            // example, Finance 4, MaxSponsorship 1000 and MaxLevel 10 give 4 × 1000 × 0.6 = 2400.
            Sponsorship = Convert.ToInt32(Sponsor.Finance * (double)SearchCondition[ConditionType.Values]["MaxSponsorship"] *
                                          (1d - (8d - Sponsor.Finance) / App.runtime.MaxLevel));
            SponsorshipLineElement = new ValueLineElement(container, translate($"{Elements.Sponsorship}"))
                {Value = $"{Sponsorship}"};
            
            // The funding bar starts at 100 because no places are chosen yet, so the whole
            // sponsorship remains.
            FundingLineElement =
                new ProgressbarLineElement(container, translate($"{Elements.Funding}")) {Value = 100};

            SlotsLineElement = new SlotsLineElement(container, translate($"{Elements.Slots}"));
            SlotsLineElement.SetValues(Memory.SponsorPlaces.Select(item => new Tuple<int, string>(item.Id, item.Name)).ToList());
            SlotsLineElement.Selected += (id, value) =>
            {
                // Adding a place prices it against what is left right now. Dictionary.Add throws
                // if the id is already in Places.
                if (value)
                {
                    var sponsorPlace = new DisplaySponsorPlace(id);
                    
                    Places.Add(sponsorPlace.Id, PlacePrice(sponsorPlace.Name));
                }
                else
                {
                    // Removing a place clears Places and adds the others back one by one. Each
                    // price is recomputed by PlacePrice, so each one is capped by what the places
                    // re-added before it leave.
                    var items = Places.Where(item => item.Key != id).ToList();
                    
                    Places.Clear();
                    
                    foreach (var (placeId, _) in items)
                    {
                        var place = new DisplaySponsorPlace(placeId);
                        
                        Places.Add(placeId, PlacePrice(place.Name));
                    }
                }

                var interests = Interests();
                
                FundingLineElement.Value = interests;
                    
                // Once nothing remains (interests at 0), only the slots already chosen stay
                // enabled, so they can still be unchecked but no new slot can be added.
                foreach (var (key, slot) in SlotsLineElement.Slots)
                    slot.SetEnabled(interests > 0 || Places.ContainsKey(key));
            };
            
            DurationLineElement = new DropdownLineElement<SponsorSearchType>(container, translate($"{Elements.Duration}"));
            DurationLineElement.AddValues(new List<Tuple<SponsorSearchType, string>>
            {
                new (SponsorSearchType.CurrentSeason, $"{Date.Year}"),
                new (SponsorSearchType.NextSeason, $"{Date.Year + 1}"),
                new (SponsorSearchType.TwoSeason, $"{Date.Year} - {Date.Year + 1}"),
            });
            // Defaults to the current season, so Contracts always has a valid duration even if the
            // user never opens the dropdown.
            DurationLineElement.Value = SponsorSearchType.CurrentSeason;
        }

        /// <summary>
        /// Returns Sponsorship minus every price in Places. For example, 2400 − 600 = 1800.
        /// </summary>
        private int Remains() => Places.Aggregate(Sponsorship, (current, place) => current - place.Value);

        /// <summary>
        /// Returns the percentage of Sponsorship still unallocated. For example, 1800 / 2400 × 100
        /// = 75.
        /// </summary>
        private int Interests() => Convert.ToInt32(Remains().ToDouble() / Sponsorship * 100);

        private int PlacePrice(string shortName)
        {
            var remains = Remains();
            
            var conditions = App.memory.Conditions["Negotiation"]["Sponsors"];

            // coefficient is Finance / 5 as a percentage, rounded up. Finance 4 gives 80.
            var coefficient = Math.Ceiling(Sponsor.Finance / 5d * 100d);
            
            // Takes the place's negotiation coefficient as a percentage (0.2 gives 20), divides it
            // by the sponsor coefficient, and rounds the result up to a whole percent not below 0.
            // That share of Sponsorship is the price. For example, 20 / 80 × 100 = 25%, which on
            // 2400 gives 600.
            var price = Convert.ToInt32((Math.Max(Convert.ToInt32(Math.Ceiling(Math.Ceiling((double)conditions[ConditionType.Coefficients][shortName] * 100d) / coefficient * 100)), 0) / 100d) * Sponsorship);

            // The price never exceeds what is left unallocated, so a late slot may get less than
            // its full share.
            return price <= remains ? price : remains;
        }

        public void Show()
        {
            Panel.parent.RemoveFromClassList("hide__display");
            
            Panel.RemoveFromClassList("hide__display");
            
            AddCallbacks();
        }
    }
}
