/*
 * Shows one year of a driver's contract history as a labelled block with three role indicators.
 * Update goes through every contract in memory for this driver that covers the block's year and
 * groups them by role. It colours each indicator green when its role has exactly one contract, red
 * when it has more than one, and leaves it uncoloured when it has none. The constructor runs
 * Update once before adding the block to the container, and callers can call Update again after
 * contracts change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtUI;
using Models.Person.Driver;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Drivers.DriverItemEdit.DriverItemContractsEditContent
{
    public class DriverItemContractYearElement
    {
        private static Memory Memory => App.memory;

        private static string Template => "Teams/line-teams-drivers-year-block";

        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private VisualElement Panel { get; set; }

        private Label YearLabel { get; set; }

        private DisplayDriver Driver { get; set; }

        public DriverItemContractYearElement(VisualElement root, VisualElement container, int year, DisplayDriver driver)
        {
            Panel = TemplatePrefab.CloneTree();

            YearLabel = Panel.Q<Label>("line-teams-pilots-block-value");
            YearLabel.text = $"{year}";

            // Update reads both Id and Year from this instance, so the year passed in is what the
            // contract filter checks against.
            Driver = new DisplayDriver(driver.Id, year);

            Update();

            container.Add(Panel);
        }

        public void Update()
        {
            var roles = Memory.DriverContracts
                .Where(item => item.DriverId == Driver.Id && Driver.Year.IsBetween(item.YearStart, item.YearEnd))
                .Select(item => new DisplayDriverContract(item.Id))
                .ToList().GroupBy(item => item.DriverRole)
                .ToDictionary(item => item.Key, item => item.Select(it => it).ToList());

            // The keys are the suffixes of the indicator element names, so indicator-1 shows the
            // first driver, indicator-2 the second driver and indicator-3 the reserve driver.
            Dictionary<int, DriverRole> roleMap = new Dictionary<int, DriverRole>
                {
                    {1, DriverRole.FirstDriver},
                    {2, DriverRole.SecondDriver},
                    {3, DriverRole.ReserveDriver},
                };

            foreach (var (index, role) in roleMap)
            {
                var element = Panel.Q<VisualElement>($"indicator-{index}");

                var hasAny = roles.TryGetValue(role, out var contracts);
                var isAvailable = CheckContract(contracts);

                // Example: two FirstDriver contracts covering the year give a Count of 2, so
                // indicator-1 turns red. A single contract turns it green.
                element.EnableInClassList("filled-green", hasAny && isAvailable);
                element.EnableInClassList("filled-red", hasAny && !isAvailable);
            }
        }

        private static bool CheckContract(List<DisplayDriverContract> contracts)
        {
            // TryGetValue leaves contracts null for a role with no entry. Turning null into an
            // empty list makes Count 0, and since hasAny is then false, neither class is set.
            contracts ??= new List<DisplayDriverContract>();

            return contracts.Count == 1;
        }
    }
}
