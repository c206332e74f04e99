/*
 * Builds one editable facility row for a team and appends it to the given container. The row shows
 * the building type's name, five level indicators, plus and minus buttons and one integer input
 * per staff category. After the caller's PlusClick or MinusClick handler runs, the row redraws its
 * indicators and staff inputs from the same building object. The redraw therefore only shows a
 * change if the handler changes that object. Staff input changes are reported through StaffChange
 * with the category and the new value. Each staff maximum is a share of the building level's staff
 * cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Helpers;
using Models;
using Models.Building;
using Models.Team;
using Scenes.Elements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemBuildingsEditContent
{
    public class TeamBuildingElement
    {
        /// <summary>
        /// The member names double as translation keys for the staff input labels.
        /// </summary>
        public enum StaffType
        {
            Top,
            Expert,
            Ordinary,
            Trainer
        }

        private VisualTreeAsset templatePrefab;
        private readonly Func<string, string> translate = item => LangHelper.GetPhrase("TeamBuildingStaffsEdit", item).LineBreaks();

        private static string Template => "Teams/line-teams-facilities";
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);
        private VisualElement Panel { get; set; }
        private Label Name { get; set; }
        private Button PlusButton { get; set; }
        private Button MinusButton { get; set; }
        private List<VisualElement> Indicators { get; set; } = new List<VisualElement>();

        public Action PlusClick { get; set; }
        public Action MinusClick { get; set; }
        public Action<StaffType, int> StaffChange { get; set; }

        private IntegerInputLineElement topStaffsElement;
        private IntegerInputLineElement expertStaffsElement;
        private IntegerInputLineElement ordinaryStaffsElement;
        private IntegerInputLineElement trainerStaffsElement;

        public TeamBuildingElement(VisualElement root, VisualElement container, DisplayBuildingType buildingType, DisplayTeamBuilding building)
        {
            Panel = TemplatePrefab.CloneTree();

            Name = Panel.Q<Label>("line-teams-facilities-text");
            Name.text = buildingType.Name;

            PlusButton = Panel.Q<Button>("add-button");
            // The redraw after the handler reads the building captured at construction, so a
            // handler that replaces the object instead of changing it leaves the row stale.
            PlusButton.RegisterCallback<ClickEvent>(_ =>
            {
                PlusClick?.Invoke();
                FillIndicators(building);
                UpdateStaffs(building);
            });

            MinusButton = Panel.Q<Button>("remove-button");
            MinusButton.RegisterCallback<ClickEvent>(_ =>
            {
                MinusClick?.Invoke();
                FillIndicators(building);
                UpdateStaffs(building);
            });

            FillIndicators(building);
            UpdateStaffs(building);
            container.Add(Panel);
        }

        /// <summary>
        /// Marks the first Level blocks as filled. For example, level 3 fills blocks 1 to 3 and
        /// clears 4 and 5, and a null building clears all five.
        /// </summary>
        private void FillIndicators(DisplayTeamBuilding building)
        {
            // The list is rebuilt on every call, so repeated clicks never add the same block
            // twice.
            Indicators = new List<VisualElement>();
            foreach (var item in Enumerable.Range(1, 5))
            {
                var element = Panel.Q<VisualElement>($"blue-indicator-block-{item}");
                element.EnableInClassList("filled", building is not null && item <= building.Level);
                Indicators.Add(element);
            }
        }

        private void UpdateStaffs(DisplayTeamBuilding building)
        {
            var staffPanel = Panel.Q<VisualElement>("line-teams-facilities_staffs");

            // Converts the 1-based level to an index into MaxStaffCount. A null building or level
            // 0 gives -1, and the cap then falls back to 0.
            var index = (building?.Level ?? 0) - 1;
            var maxStaffs = (building is not null && index >= 0) ? building.Type.MaxStaffCount[index] : 0;

            // Percentage shares per staff category, keyed by the same names as StaffType.
            var staffConditionRule = App.memory.Conditions["Building"]["Staffs"];
            var staffs = building?.Staffs;

            // The cap is the share of maxStaffs, rounded half away from zero. For example, a cap
            // of 10 with a Top share of 25 gives 2.5, which rounds to 3.
            var topStaffMax = Convert.ToInt32(Math.Round(maxStaffs * (double)staffConditionRule.Values["Top"] / 100, MidpointRounding.AwayFromZero));
            // Each input is created on the first call only. Later calls just update its maximum,
            // value and visibility, so the ValueChange handler is attached once.
            if (topStaffsElement is null)
            {
                topStaffsElement = new IntegerInputLineElement(staffPanel, translate($"{StaffType.Top}")) { MinValue = 0, MaxValue = topStaffMax };
                topStaffsElement.ValueChange += value => StaffChange?.Invoke(StaffType.Top, value);
            }
            topStaffsElement.MaxValue = topStaffMax;
            // Shows the current count of staff in this category, or 0 when the building or its
            // staff is missing.
            topStaffsElement.Value = staffs?.Top.Count ?? 0;
            // Staff inputs are hidden when the building is absent or has no level, which is also
            // when every cap computes to 0.
            topStaffsElement.Hide(building is null || building.Level <= 0);

            var expertStaffsMax = Convert.ToInt32(Math.Round(maxStaffs * (double)staffConditionRule.Values["Expert"] / 100, MidpointRounding.AwayFromZero));
            if (expertStaffsElement is null)
            {
                expertStaffsElement = new IntegerInputLineElement(staffPanel, translate($"{StaffType.Expert}")) { MinValue = 0, MaxValue = expertStaffsMax };
                expertStaffsElement.ValueChange += value => StaffChange?.Invoke(StaffType.Expert, value);
            }
            expertStaffsElement.MaxValue = expertStaffsMax;
            expertStaffsElement.Value = staffs?.Expert.Count ?? 0;
            expertStaffsElement.Hide(building is null || building.Level <= 0);

            var ordinaryStaffsMax = Convert.ToInt32(Math.Round(maxStaffs * (double)staffConditionRule.Values["Ordinary"] / 100, MidpointRounding.AwayFromZero));
            if (ordinaryStaffsElement is null)
            {
                ordinaryStaffsElement = new IntegerInputLineElement(staffPanel, translate($"{StaffType.Ordinary}")) { MinValue = 0, MaxValue = ordinaryStaffsMax };
                ordinaryStaffsElement.ValueChange += value => StaffChange?.Invoke(StaffType.Ordinary, value);
            }
            ordinaryStaffsElement.MaxValue = ordinaryStaffsMax;
            ordinaryStaffsElement.Value = staffs?.Ordinary.Count ?? 0;
            ordinaryStaffsElement.Hide(building is null || building.Level <= 0);

            var trainerStaffsMax = Convert.ToInt32(Math.Round(maxStaffs * (double)staffConditionRule.Values["Trainer"] / 100, MidpointRounding.AwayFromZero));
            if (trainerStaffsElement is null)
            {
                trainerStaffsElement = new IntegerInputLineElement(staffPanel, translate($"{StaffType.Trainer}")) { MinValue = 0 };
                trainerStaffsElement.ValueChange += value => StaffChange?.Invoke(StaffType.Trainer, value);
            }
            // The trainer maximum is applied here on every call, including the first.
            trainerStaffsElement.MaxValue = trainerStaffsMax;
            trainerStaffsElement.Value = staffs?.Trainer.Count ?? 0;
            trainerStaffsElement.Hide(building is null || building.Level <= 0);
        }
    }
}
