/*
 * Renders one year block for a staff member, showing the year and one indicator per staff role.
 * The constructor builds a DisplayStaff for the same id tied to that year, then calls Update.
 * Update reads contracts from the shared App.memory and colours each role's indicator. It is
 * public, so the block can be refreshed after contracts change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Person.Staff;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Staffs.StaffItemEdit.StaffItemContractsEditContent
{
    public class StaffItemContractYearElement
    {
        private VisualTreeAsset templatePrefab;
        private static Memory Memory => App.memory;

        private static string Template => "Staff/line-staff-contract-year-block";

        private VisualTreeAsset TemplatePrefab => this.templatePrefab ?? (this.templatePrefab = Resources.Load<VisualTreeAsset>(StaffItemContractYearElement.Template));
        
        private VisualElement Panel { get; set; }

        private Label YearLabel { get; set; }

        private DisplayStaff Staff { get; set; }

        public StaffItemContractYearElement(VisualElement root, VisualElement container, int year, DisplayStaff staff)
        {
            this.Panel = this.TemplatePrefab.CloneTree();
            {
                this.YearLabel = this.Panel.Q<Label>("line-staff-contract-block-value");
                this.YearLabel.text = $"{year}";
                this.Staff = new DisplayStaff(staff.Id, year);
                this.Update();
            }
            container.Add(this.Panel);
        }

        public void Update()
        {
            // Collects this staff member's contracts whose year range contains the block's year,
            // grouped by the role Id of each contract's staff.
            var grouped = Memory.StaffContracts
                .Where(item => item.StaffId == this.Staff.Id && this.Staff.Year.IsBetween(item.YearStart, item.YearEnd))
                .Select(item => new DisplayStaffContract(item.Id)).ToList()
                .GroupBy(item => item.Staff.StaffRole.Id)
                .ToDictionary(item => item.Key, item => item.Select(it => it).ToList());
            foreach (var (key, value) in Memory.StaffRoles.ToDictionary(item => item.Id, item => item.Id))
            {
                var elem = this.Panel.Q<VisualElement>($"indicator-{key}");
                // A role with no contracts leaves values null, gets neither class, and its
                // indicator stays unmarked.
                var include = grouped.TryGetValue(value, out var values);
                var check = CheckContract(values);
                elem.EnableInClassList("filled-green", include && check);
                elem.EnableInClassList("filled-red", include && !check);
            }
        }

        /// <summary>
        /// True only for exactly one contract: one contract gives green, while two for the same
        /// role give red; null counts as none.
        /// </summary>
        private static bool CheckContract(List<DisplayStaffContract> contracts)
        {
            contracts ??= new List<DisplayStaffContract>();
            return contracts.Count == 1;
        }
    }
}
