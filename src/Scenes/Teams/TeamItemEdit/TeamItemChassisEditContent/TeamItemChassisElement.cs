/*
 * Builds a chassis editing panel from a UXML template and keeps one DisplayChassisProject in step
 * with three kinds of controls: a level line, three sliders that drive a blueprint drawing and
 * recompute effectiveness figures, and a grid of linked temperature inputs for each tyre type. The
 * constructor wires every control, but the slider ranges, any missing geometry values and the
 * first drawing are set up in a GeometryChangedEvent handler, after layout. Slider moves write
 * back into the project at once. Temperature edits stay in the input elements until Save rebuilds
 * the project's tyre types from them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Helpers.ChassisHelper;
using Models;
using Models.Chassis;
using Scenes.Elements;
using UIScripts.Screens.V2.Car.Efficiency;
using UnityEngine;
using UnityEngine.UIElements;
using static Helpers.NumHelper;

namespace Scenes.Teams.TeamItemEdit.TeamItemChassisEditContent
{
    public class TeamItemChassisElement
    {
        #region Constants

        private static string Template => "ChassisNextYear/ChassisNextYear";

        #endregion


        #region Attributes

        private UnityEngine.UIElements.VisualTreeAsset templatePrefab;

        private readonly VisualElement effectivenessContainer;
        private readonly VisualElement greenZoneFilling;
        private readonly SliderInt angleSlider;
        private readonly SliderInt clearanceSlider;
        private readonly SliderInt lengthSlider;

        private readonly VisualElement angleDottedLine;
        private readonly VisualElement blueprintTop;
        private readonly VisualElement blueprintTopLeft;
        private readonly VisualElement blueprintTopRight;
        private readonly VisualElement blueprintCenter;
        private readonly VisualElement blueprintCenterLeftArrow;

        /// <summary>
        /// Common slider scale of 0 to 100; TransformRange maps a slider position from this scale
        /// into the angle, clearance or length range. The four range fields hold default pairs
        /// until SetRanges fills them.
        /// </summary>
        private Pair<double, double> baseRange = new Pair<double, double>();
        private Pair<double, double> angleRange = new Pair<double, double>();
        private Pair<double, double> clearanceRange = new Pair<double, double>();
        private Pair<double, double> lengthRange = new Pair<double, double>();

        private const string Degrees = "°";
        /// <summary>
        /// Suffix for the clearance and length labels. It stays null until SetUnit is called, and a
        /// null value interpolates as an empty string.
        /// </summary>
        private string Unit;

        private readonly Label angleText;
        private readonly Label leftClearanceText;
        private readonly Label rightClearanceText;
        private readonly Label lengthText;

        /// <summary>
        /// One line per efficiency item, created on first use so that later updates only rewrite
        /// the text of existing lines.
        /// </summary>
        private readonly Dictionary<EfficiencyItemType, EffectivenessParameterLine> effectivenessParameters = new ();

        #endregion

        #region Init

        /// <summary>
        /// Loads the template from Resources on first access and caches it, so each later CloneTree
        /// reuses the same asset.
        /// </summary>
        private UnityEngine.UIElements.VisualTreeAsset TemplatePrefab =>
            templatePrefab ??= Resources.Load<VisualTreeAsset>(Template);

        private static Memory Memory => App.memory;
        /// <summary>
        /// Supplies the "Angle", "Clearance" and "Length" entries in Ranges that SetRanges reads.
        /// </summary>
        private static ConditionValues ChassisCharacteristics => Memory.Conditions["Chassis"]["ChassisCharacteristics"];
        private VisualElement Panel { get; }
        private DisplayChassisProject ChassisProject { get; }
        private static string DistanceUnit => App.Settings.DistanceUnitSetting.CurrentDistanceUnit;
        private SkillLineElement LevelLineElement { get; }
        /// <summary>
        /// Keyed by tyre LangCode. Each entry lists the begin, end and effectiveness inputs for
        /// each temperature row, in ascending order of range start. Save reads this back.
        /// </summary>
        private Dictionary<string, List<Tuple<IntegerInputElement, IntegerInputElement, IntegerInputElement>>> Temperatures { get; set; } = new ();

        public TeamItemChassisElement(VisualElement root, VisualElement container, DisplayChassisProject chassisProject)
        {
            Panel = TemplatePrefab.CloneTree();
            ChassisProject = chassisProject;

            var levelContainer = Panel.Q<VisualElement>("chassis-next-year-level");
            levelContainer.Clear();
            LevelLineElement = new SkillLineElement(levelContainer, "")
            {
                MinValue = App.runtime.MinLevel,
                MaxValue = App.runtime.MaxLevel,
                Value = ChassisProject.Level
            };

            // Keeps the project level current on every change. Save copies it again from the
            // element.
            LevelLineElement.ValueChange += value => ChassisProject.Level = value;

            effectivenessContainer = Panel.Q<VisualElement>("chassis-next-year-setup-effectiveness-lines-container");
            greenZoneFilling = Panel.Q<VisualElement>("chassis-setup-green-zone-graph-filling");

            angleSlider =
                Panel.Q<VisualElement>("chassis-setup-blueprint-slider-slope-angle-slider-container")
                    .Q<SliderInt>("custom-slider-horizontal");
            
            clearanceSlider =
                Panel.Q<VisualElement>("chassis-setup-blueprint-slider-clearance")
                    .Q<SliderInt>("custom-slider-vertical");
            
            lengthSlider =
                Panel.Q<VisualElement>("chassis-setup-blueprint-slider-length-slider-container")
                    .Q<SliderInt>("custom-slider-horizontal");

            angleDottedLine = Panel.Q<VisualElement>("chassis-setup-blueprint-slope-angle-dotted-line");
            blueprintTop = Panel.Q<VisualElement>("chassis-setup-blueprint-top");
            blueprintTopLeft = Panel.Q<VisualElement>("chassis-setup-blueprint-top-left");
            blueprintTopRight = blueprintTop.Q<VisualElement>("chassis-setup-blueprint-top-right");
            blueprintCenter = Panel.Q<VisualElement>("chassis-setup-blueprint-center");
            blueprintCenterLeftArrow = blueprintCenter.Q<VisualElement>("chassis-setup-blueprint-center-left__arrow-image");

            angleText = blueprintTop.Q<Label>("chassis-setup-blueprint-slope-angle-text");
            leftClearanceText = blueprintCenter.Q<Label>("chassis-setup-blueprint-center-left-value");
            rightClearanceText = blueprintCenter.Q<Label>("chassis-setup-blueprint-center-right-value");
            lengthText = blueprintTop.Q<Label>("chassis-setup-blueprint-top-text");

            // One shared callback reads all three sliders, so any single slider move recomputes
            // using the current values of the other two.
            var valueCallback = new EventCallback<ChangeEvent<int>>(_ =>
            {
                SliderValueChange(angleSlider.value, clearanceSlider.value, lengthSlider.value);
            });

            angleSlider.RegisterCallback(valueCallback);
            clearanceSlider.RegisterCallback(valueCallback);
            lengthSlider.RegisterCallback(valueCallback);

            // Runs after layout and again whenever the panel geometry changes. UpdateSchema reads
            // a resolved height, which is only meaningful once layout has run.
            Panel.RegisterCallback<GeometryChangedEvent>(_ =>
            {
                SetRanges();

                // If any of the three values is missing, all three are replaced together from
                // ChassisHelper for the team.
                if (ChassisProject.Length is null || ChassisProject.Angle is null || ChassisProject.Clearance is null)
                {
                    var (length, angle, clearance) = ChassisHelper.GetValues(ChassisProject.Team.Id);
                    ChassisProject.Length = length;
                    ChassisProject.Angle = angle;
                    ChassisProject.Clearance = clearance;
                }

                // Each parameter's LangCode must name an EfficiencyItemType member and be unique.
                // Otherwise Enum.Parse or ToDictionary throws. A value of 0.87 is shown as "87%".
                UpdateParameters(ChassisProject.Obj.Parameters
                        .ToDictionary(item => (EfficiencyItemType)Enum.Parse(typeof(EfficiencyItemType), item.LangCode),
                            item => new Pair<string, string>(item.Name, $"{item.Value * 100}%")),
                    ChassisProject.Obj.GreenZone.Value);

                // Midpoint of baseRange: (100 − 0) / 2 = 50. It is used only for a value that is
                // still null.
                var baseValue = (baseRange.Second - baseRange.First) / 2;
                var angleSliderValue = Convert.ToInt32(ChassisProject.Angle ?? baseValue);
                var clearanceSliderValue = Convert.ToInt32(ChassisProject.Clearance ?? baseValue);
                var lengthSliderValue = Convert.ToInt32(ChassisProject.Length ?? baseValue);

                // Assigning the slider values can raise ChangeEvent, which runs SliderValueChange,
                // and that recomputes and writes the project's parameters.
                UpdateSchema(angleSliderValue,
                    clearanceSliderValue,
                    lengthSliderValue,
                    TransformRange(angleSliderValue, baseRange, angleRange),
                    TransformRange(clearanceSliderValue, baseRange, clearanceRange),
                    TransformRange(lengthSliderValue, baseRange, lengthRange));
            });
            
            // Indexed by temperature row. Only row 1 has both ends editable. Rows 0 and 2 are
            // read-only, so a tyre type with more than three rows would throw here.
            var editableTemperatures = new List<Pair<bool, bool>>
            {
                new (false, false),
                new (true, true),
                new (false, false),
            };

            var tyre = Panel.Q<VisualElement>("chassis-tyre-setup");
            foreach (var chassisTyreType in ChassisProject.Types)
            {
                var typeContainer = new VisualElement();
                var nameLabel = new Label { text = chassisTyreType.Name, style = { marginBottom = 10, unityTextAlign = TextAnchor.MiddleCenter } };
                nameLabel.AddToClassList("text-main");
                typeContainer.Add(nameLabel);
                Temperatures.Add(chassisTyreType.LangCode, new List<Tuple<IntegerInputElement, IntegerInputElement, IntegerInputElement>>());
                // Rows are sorted by range start, so the neighbours updated by the handlers below
                // are the adjacent ranges. Temperatures.Add above throws if two tyre types share a
                // LangCode.
                foreach (var (index, temperature) in chassisTyreType.Temperatures.OrderBy(item => item.TemperatureRange.First).Select((item, index) => (index, item)))
                {
                    var temperatureContainer = new VisualElement()
                    {
                        style =
                        {
                            flexDirection = FlexDirection.Row, alignItems = Align.Center, marginBottom = 10,
                            justifyContent = Justify.SpaceBetween
                        }
                    };
                    var startTemperature = new Label() { text = "Begin (°C) ", style = { marginRight = 10 } };
                    startTemperature.AddToClassList("text-main");
                    temperatureContainer.Add(startTemperature);
                    // Begin may go from 6 up to 5 below this row's end, which keeps each range at
                    // least 5 degrees wide.
                    var startTemperatureInput = new IntegerInputElement(temperatureContainer)
                    {
                        Value = temperature.TemperatureRange.First,
                        MinValue = 6,
                        MaxValue = temperature.TemperatureRange.Second - 5
                    };
                    startTemperatureInput.AddToClassList("width-150");
                    // Moving a row's begin raises the minimum of its own end to begin + 5. It also
                    // sets the previous row's end to begin − 1. For example, a begin of 12 gives
                    // an end minimum of 17 and shows 11 on the row before.
                    startTemperatureInput.ValueChange += value =>
                    {
                        Temperatures[chassisTyreType.LangCode][index].Item2.MinValue = value + 5;
                        if (index < 1)
                            return;
                        // This sets the value without notification, so the neighbour's own handler
                        // is not expected to run and the change does not cascade further.
                        Temperatures[chassisTyreType.LangCode][index - 1].Item2.SetValueWithoutNotify(value - 1);
                    };
                    startTemperatureInput.IsReadOnly = !editableTemperatures[index].First;
                    var endTemperature = new Label() { text = "End (°C) ", style = { marginLeft = 10, marginRight = 10 } };
                    endTemperature.AddToClassList("text-main");
                    temperatureContainer.Add(endTemperature);
                    var endTemperatureInput = new IntegerInputElement(temperatureContainer)
                    {
                        Value = temperature.TemperatureRange.Second, MinValue = temperature.TemperatureRange.First + 5, MaxValue = 35
                    };

                    endTemperatureInput.AddToClassList("width-150");
                    // This mirrors the begin handler. An end of 25 caps this row's begin at 20 and
                    // sets the next row's begin to 26, unless this is the last row.
                    endTemperatureInput.ValueChange += value =>
                    {
                        Temperatures[chassisTyreType.LangCode][index].Item1.MaxValue = value - 5;
                        if (index >= Temperatures[chassisTyreType.LangCode].Count - 1)
                            return;
                        Temperatures[chassisTyreType.LangCode][index + 1].Item1.SetValueWithoutNotify(value + 1);
                    };
                    endTemperatureInput.IsReadOnly = !editableTemperatures[index].Second;

                    var effectiveness = new Label() { text = "Effectiveness ", style = { marginLeft = 10, marginRight = 10 } };
                    effectiveness.AddToClassList("text-main");
                    temperatureContainer.Add(effectiveness);
                    // The stored coefficient is shown as a whole percentage: 0.95 becomes 95. Save
                    // divides by 100.0 to get back 0.95.
                    var effectivenessInput = new IntegerInputElement(temperatureContainer)
                    {
                        Value = Convert.ToInt32(temperature.Coefficient * 100)
                    };

                    effectivenessInput.AddToClassList("width-150");
                    typeContainer.Add(temperatureContainer);
                    
                    // The tuple order is begin, end, effectiveness. Both the handlers above and
                    // Save rely on Item1, Item2 and Item3 in that order.
                    Temperatures[chassisTyreType.LangCode].Add(new(startTemperatureInput, endTemperatureInput, effectivenessInput));
                }
                
                tyre.Add(typeContainer);
            }

            container.Add(Panel);
        }

        #endregion

        /// <summary>
        /// When a new line is created, isDark is flipped before it is passed, so the first new line
        /// is dark and later new lines alternate. Existing lines do not change the toggle. The
        /// green zone is used directly as a percentage width, so 62.5 fills 62.5%.
        /// </summary>
        private void UpdateParameters(Dictionary<EfficiencyItemType, Pair<string, string>> parameters, double greenZone)
        {
            var isDark = false;
            foreach (var (key, value) in parameters)
            {
                if (!effectivenessParameters.ContainsKey(key))
                    effectivenessParameters.Add(key, new EffectivenessParameterLine(effectivenessContainer, isDark = !isDark));

                effectivenessParameters[key].Update(value.First, value.Second);
            }

            greenZoneFilling.style.width = new Length((float)greenZone, LengthUnit.Percent);
        }

        #region Public Methods

        /// <summary>
        /// The new unit appears in the labels only on the next UpdateSchema call.
        /// </summary>
        public void SetUnit(string unit)
        {
            Unit = unit;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The labels show values in project units. The left clearance adds the rise over the
        /// length to the right clearance. For example, clearance 40, length 300 and angle 2° give
        /// 40 + 300·tan(2°) ≈ 50.48, which is shown as 50.
        /// </summary>
        private void UpdateSchema(int angleSliderValue, int clearanceSliderValue, int lengthSliderValue, double angleValue,
            double clearanceValue, double lengthValue)
        {
            angleSlider.value = angleSliderValue;
            clearanceSlider.value = clearanceSliderValue;
            lengthSlider.value = lengthSliderValue;

            angleText.text = $"{angleValue} {Degrees}";
            var rad = angleValue * (Math.PI / 180);
            var leftClearance = Convert.ToInt32(clearanceValue + lengthValue * Math.Tan(rad));

            leftClearanceText.text = $"{leftClearance} {Unit}";
            rightClearanceText.text = $"{clearanceValue} {Unit}";
            lengthText.text = $"{lengthValue} {Unit}";

            // These locals shadow the fields. They map the same slider positions to fixed drawing
            // sizes in pixels, so the blueprint's proportions do not depend on the distance unit.
            var baseRange = new Pair<double, double>(0, 100);
            var angleRange = new Pair<double, double>(0, 3);
            var clearanceRange = new Pair<double, double>(33, 63);
            var lengthRange = new Pair<double, double>(200, 400);
            UpdateSchema(
                (float)TransformRange(angleSliderValue, baseRange, angleRange),
                (float)TransformRange(clearanceSliderValue, baseRange, clearanceRange),
                (float)TransformRange(lengthSliderValue, baseRange, lengthRange));
        }

        /// <summary>
        /// The dotted line rotates by the angle in degrees. The left arrow grows by
        /// length·tan(angle), and the top-left block shrinks by the same amount. For example, angle
        /// 1.5, clearance 48 and length 300 give a rise of about 7.86, so the arrow is 56.
        /// </summary>
        private void UpdateSchema(float angle, float clearance, float length)
        {
            angleDottedLine.style.rotate = new Rotate(new Angle(angle));
            blueprintCenter.style.height = clearance;
            var rad = angle * (Math.PI / 180);
            var arg = length * Math.Tan(rad);
            var leftClearance = Convert.ToInt32(clearance + arg);
            // This is a resolved layout height, which is only meaningful after layout. That is why
            // the first call comes from the geometry handler.
            var topHeight = blueprintTopRight.resolvedStyle.height;
            blueprintCenterLeftArrow.style.height = leftClearance;
            blueprintTopLeft.style.height = Convert.ToInt32(topHeight - arg);
            blueprintTop.style.width = length;
            blueprintCenter.style.width = length;
        }

        /// <summary>
        /// Only clearance and length are converted, and the converted values are rounded to whole
        /// numbers. With "m", a range of 100 to 160 becomes 4 to 6 (3.94 rounds to 4, 6.30 to 6).
        /// The angle range is used as stored.
        /// </summary>
        private void SetRanges()
        {
            var transform = DistanceUnit == "m" ? 25.4 : 1;

            baseRange = new Pair<double, double>(0, 100);
            angleRange = ChassisCharacteristics.Ranges["Angle"];
            clearanceRange = ChassisCharacteristics.Ranges["Clearance"];
            clearanceRange = new Pair<double, double>(
                Convert.ToInt32(clearanceRange.First / transform),
                Convert.ToInt32(clearanceRange.Second / transform));
            lengthRange = ChassisCharacteristics.Ranges["Length"];
            lengthRange = new Pair<double, double>(
                Convert.ToInt32(lengthRange.First / transform),
                Convert.ToInt32(lengthRange.Second / transform));
        }

        /// <summary>
        /// The drawing and labels use transformed values. The project stores the slider positions
        /// themselves, which the geometry handler later turns back into slider values.
        /// </summary>
        private void SliderValueChange(int angle, int clearance, int length)
        {
            UpdateSchema(angle, clearance, length, TransformRange(angle, baseRange, angleRange),
                TransformRange(clearance, baseRange, clearanceRange), TransformRange(length, baseRange, lengthRange));
            ChassisProject.Angle = angle;
            ChassisProject.Clearance = clearance;
            ChassisProject.Length = length;
            var parameters = new Dictionary<EfficiencyItemType, Pair<string, string>>();
            foreach (var parameter in ChassisProject.Obj.Parameters)
            {
                // The effectiveness of each parameter is recomputed from the slider positions,
                // with baseRange passed for all three inputs, and the result is written into the
                // shared project object.
                parameter.Value = ChassisHelper.GetEffectivityByName(parameter.LangCode,
                    length, angle, clearance,
                    baseRange, baseRange, baseRange, 100);

                // Enum.Parse throws on a LangCode that is not an EfficiencyItemType member, and
                // Add throws on a duplicate.
                parameters.Add((EfficiencyItemType)Enum.Parse(typeof(EfficiencyItemType), parameter.LangCode), new Pair<string, string>(parameter.Name, $"{parameter.Value * 100}%"));
            }

            // The green zone is computed after all parameter values are updated. ImprovedGreenZone
            // keeps its whole part, so 62.7 becomes 62.
            ChassisProject.Obj.GreenZone.Value = ChassisHelper.GetGreenZone(ChassisProject.Obj.Parameters, 50);
            ChassisProject.Obj.ImprovedGreenZone = (int) ChassisProject.Obj.GreenZone.Value;

            UpdateParameters(parameters, ChassisProject.Obj.GreenZone.Value);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The existing tyre types are cleared and rebuilt purely from the input grid. Each type
        /// gets its LangCode, a Quality of 1 and its rows in ascending start order, and each row
        /// gets a Default state.
        /// </summary>
        public void Save()
        {
            ChassisProject.Level = LevelLineElement.Value;
            ChassisProject.Types.Clear();
            foreach (var (name, list) in Temperatures)
            {
               ChassisProject.Types.Add(new ChassisTyreType()
                {
                    LangCode = name,
                    Quality = 1,
                    Temperatures = list.Select(item => new ChassisTemperature()
                        {
                            TemperatureRange = new Pair<int, int>()
                            {
                                First = item.Item1.Value,
                                Second = item.Item2.Value,
                            },
                            Coefficient = item.Item3.Value / 100.0d,
                            State = ChassisProblemState.Default
                        }).ToList()
                });
            }
        }

        #endregion
    }
}
