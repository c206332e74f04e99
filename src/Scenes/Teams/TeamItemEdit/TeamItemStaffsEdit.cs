/*
 * Builds the staff tab of the team editor with one line block per staff role, each listing the
 * contracts that link this team to staff of that role. A row of year indicators spans the staff
 * contract duration read from the contract conditions. A block's Add button opens a staff picker
 * for that role and then a contract details popup. Saving the details stores one contract in
 * Memory, rebuilds all blocks and refreshes every indicator, and blocks can also request that
 * refresh through their UpdateIndicators event.
 */
using ExtUI;
using Models;
using Models.Person.Staff;
using Models.Team;
using Scenes.Elements;
using Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent;
using Scenes.Teams.TeamItemEdit.TeamItemStaffsEditContent.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit
{
    /// <summary>
    /// TeamItemStaffsEdit 초기화 및 실행방법
    /// 1. root는 BaseScene(teams-teams-edit)을 VisualElement 상태로 전달해 줍니다. (load => template => Q&lt;VisualElement&gt; root 와 같은방식으로 호출합니다.) 
    /// 2. container는 TeamItemStaffsEdit에서 표시해줄 위치를 의미합니다.
    /// 3. DisplayTeam은 찾을 Team을 의미합니다.
    /// 예시
    /// new TeamItemStaffsEdit(root, tabContentContainer, new DisplayTeam());
    /// </summary>
    public class TeamItemStaffsEdit : TeamItemBaseEdit
    {
        private static string Template => $"Teams/tab-teams-staff";
        private VisualTreeAsset templatePrefab;
        private VisualTreeAsset TemplatePrefab => templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;

        private static ConditionValues ContractCondition => Memory.Conditions["Contract"]["Staff"];

        private DisplayTeam Team { get; set; }

        private List<TeamItemStaffYearElement> Indicators { get; set; }

        public TeamItemStaffsEdit(VisualElement root, VisualElement container, DisplayTeam team)
        {
            Team = team;
            Panel = TemplatePrefab.CloneTree();

            var contractContent = Panel.Q<VisualElement>("tab-teams-staff__lines");
            UpdateStaffContracts(root, contractContent);

            var indicatorContent = Panel.Q<VisualElement>("tab-teams-staff__indicators-content");
            indicatorContent.Clear();

            // The stored Duration must be a boxed double for the cast to succeed. Convert.ToInt32
            // then rounds it, so 3.0 gives panels for reference year Y, Y+1 and Y+2, and 2.5
            // rounds to even, giving 2.
            int contractDuration = Convert.ToInt32((double)ContractCondition[ConditionType.Terms]["Duration"]);

            Indicators = Enumerable.Range(Memory.ReferenceYear, contractDuration).Select(year => new TeamItemStaffYearElement(root, indicatorContent, year, team)).ToList();

            container.Add(Panel);
        }

        private void UpdateStaffContracts(VisualElement root, VisualElement contractContent)
        {
            // Emptied first so that the rebuild after each save replaces the old blocks instead of
            // appending to them.
            contractContent.Clear();
            foreach (var staffRole in Memory.StaffRoles.Select(item => new DisplayStaffRole(item.Id)))
            {
                // Every staff contract is wrapped and filtered again for each role, keeping only
                // those with this team's Id and this role's Id.
                var members = App.memory.StaffContracts
                    .Select(item => new DisplayStaffContract(item.Id))
                    .Where(item => item.Team.Id == Team.Id && item.Staff.StaffRole.Id == staffRole.Id)
                    .ToList();

                var lineElement = new TeamItemStaffBlockElement(root, contractContent, staffRole, members);
                lineElement.UpdateIndicators += UpdateIndicators;

                var AddButton = lineElement.Panel.Q<Button>("AddButton");
                AddButton.RegisterCallback<ClickEvent>(_ =>
                {
                    // The picker gets this block's role Id, tying the new contract to the role
                    // whose Add button was clicked.
                    var staffPopup = new TeamItemStaffPopup(root, Panel.Q<VisualElement>("popup-window__staff"), Team, staffRole.Id);
                    staffPopup.SaveButtonClicked += value =>
                    {
                        var contractDetailsPopup = new TeamItemContractDetailsPopup(root, Panel.Q<VisualElement>("popup-window__contract-details"), Team, new DisplayStaff(value));
                        contractDetailsPopup.SaveButtonClicked += () =>
                        {
                            // This popup yields a single contract, and its Id is assigned by
                            // AddWithAutoId.
                            Memory.StaffContracts.AddWithAutoId(contractDetailsPopup.Contract());
                            UpdateStaffContracts(root, contractContent);
                            UpdateIndicators();
                        };
                        // Cancelling the details step reopens the staff picker.
                        contractDetailsPopup.CancelButtonClicked += staffPopup.Show;
                        contractDetailsPopup.Show();
                    };
                    staffPopup.Show();
                });
            }

            // Runs at the end of each rebuild so the newly created blocks are translated too.
            Helpers.LangHelper.TranslateUIToolkitText(contractContent);
        }

        private void UpdateIndicators()
        {
            foreach (var item in Indicators)
            {
                item.Update();
            }
        }

        public override List<Tuple<string, BaseElement, string>> Validate()
        {
            return new List<Tuple<string, BaseElement, string>>();
        }

        public override void SetActiveEvent()
        {
        }

        public override void Save()
        {
        }
    }
}
