/*
 * Implements the amplitude slope perturbation, which ramps the RF field from its initial level
 * toward a multiple of it over a set duration. It reuses the inherited amplitude as a factor from
 * 0 to 2. It adds a duration field and a Maintain Level checkbox, whose visibility is shared
 * through a static flag set by Exists, ahead of the base fields. InitPoints draws the ramp for the
 * chart. GetParameters scales the factor to a percentage before the base ExecuteNative sends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Misc;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RfPerturbation.AddPerturbation
{
    public class AmplitudeSlope : AddRfPerturbationCommand
    {
        /// <summary>
        /// Static and never reset. Once Exists sees a coupler that supports maintaining the level
        /// after a carrier slope, every instance shows the checkbox.
        /// </summary>
        private static bool _maintainLevelVisible;
        public bool MaintainLevel { get; set; }

        #region Constructors and Destructors

        /// <summary>
        ///     Default constructor used by serialization.
        /// </summary>
        public AmplitudeSlope() : base(ERfPerturbation.AmplitudeSlope)
        {
            // Appends this command's leaf to the instance's own tree path.
            BaseArborescence.Add("Amplitude Slope");
            // Replaces the base 0–100 percent range with a factor of the initial field, from 0 to
            // 2 in steps of 0.01 with three digits.
            Amplitude.Value = 1.5;
            Amplitude.Min = 0;
            Amplitude.Max = 2;
            Amplitude.Digits = 3;
            Amplitude.Step = 0.01;
            MaintainLevel = false;
            Duration.Value = 100;
            // Until GetProperties builds _durationField, UpdateTimeControl returns immediately, so
            // this delegate does nothing.
            Duration.UpdateControl = () => UpdateTimeControl(_durationField, Duration);
            // Computes the first GraphPoints. SetPoints has no chart yet, so the points wait in
            // GraphPoints.
            InitPoints();
        }

        /// <summary>
        /// Called by the base Duration getter when Duration has no delegate. The Duration read
        /// inside is stopped from recursing by the base guard flag.
        /// </summary>
        protected override void SetDurationUpdateControl()
        {
            Duration.UpdateControl = () => UpdateTimeControl(_durationField, Duration);
        }

        protected override string GetAmplitudeUnit()
        {
            return string.Empty;
        }

        #endregion

        #region Public Properties

        public override string DefaultName
        {
            get { return BaseDefaultName + ":Amplitude Slope"; }
        }

        #endregion

        #region UI Elements

        private LongNumericUpDownUnitField _durationField;

        /// <summary>
        /// The upper series is 1 everywhere except the ramp end, and the lower series mirrors it
        /// with negated values. Example with Duration 100 µs and factor 1.5: x = 0, 24, 124, 124,
        /// 150 and y = 1, 1, 1.5, 1, 1. That gives a flat lead-in, a linear ramp, a vertical step
        /// back to 1 and a flat tail.
        /// </summary>
        protected sealed override void InitPoints()
        {
            base.InitPoints();
           
            // X positions use the duration passed through ConvertValue with EUnit.US, so the
            // graph's scale does not follow the chosen unit.
            var durationConverted = TimeFieldObject.ConvertValue(Duration.Value, EUnit.US, Duration.Unit);
            var x = new List<double>();
            var y = new List<double>();
            var y2 = new List<double>();
            x.Add(0);
            y.Add(1);
            y2.Add(-1);

            x.Add(24);
            y.Add(1);
            y2.Add(-1);

            var currentPerturbationSlope = 1*Amplitude.Value;
            // Two points share this x so the line drops straight back to 1 instead of sloping.
            x.Add((25 + durationConverted - 1));
            y.Add(currentPerturbationSlope);
            y2.Add(-(currentPerturbationSlope));

            x.Add((25 + durationConverted - 1));
            y.Add(1);
            y2.Add(-1);

            x.Add((50 + durationConverted));
            y.Add(1);
            y2.Add(-1);

            GraphPoints = new PointLists
            {
                XPoints = x,
                YPoints1 = y,
                YPoints2 = y2
            };
            SetPoints();
        }
        public override RfPerturbationParameters GetParameters()
        {
            var res = base.GetParameters();
            // Scales the factor to the device's percentage: 1.5 becomes 150, and the range 0–2
            // becomes 0–200. It also fills MaintainLevel, which the base leaves at its default.
            res.Amplitude = Amplitude.Value*100;
            res.MaintainLevel = MaintainLevel;
            return res;
        }

        #endregion
        #region Overrides of AddRfPerturbationCommand

        public override string ToolTipText
        {
            get { return "Add amplitude slope disturbance"; }
        }

        public override string DescriptionText
        {
            get { return string.Format("Creates a falling or rising slope on the RF field.\r\n{0}This perturbation might by used to emulate the approach of an external device in the PCD operating volume.", ""); }
        }

        public override string InParameter
        {
            get
            {
                var res = "Duration: " + Duration + " - Amplitude: " + Math.Round(Amplitude.Value, 3);
                // Repeat appears only above 1, so with Loop on it shows int.MaxValue.
                if (Occurences > 1)
                {
                    res += " - Repeat: " + Occurences;
                }
                res += " - Trigger: " + SelectedTrigger + " - Delay: " + TriggerDelay;
                return res;
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return BaseArborescence.ToArray();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var desc = "Duration of the rising or falling slope (in ns)";
            // The bounds are divided by 1000 for display: MinValueNs 1000 shows as 1 and
            // MaxValueNs 4,000,000,000 shows as 4,000,000 µs.
            desc = desc + Environment.NewLine + "Duration min = " + Duration.MinValueNs/1000 + " µs";
            desc = desc + Environment.NewLine + "Duration max = " + Duration.MaxValueNs / 1000 + " µs";
            
            // Building this control gives Duration's UpdateControl a control to resync.
            _durationField = new LongNumericUpDownUnitField("Duration: ", desc, PropertyHelper<AmplitudeSlope>.GetProperty(t => t.Duration.Value),
                                                            PropertyHelper<AmplitudeSlope>.GetProperty(t => t.Duration.Unit), FieldType.NumericUpDownUnit,
                                                            Duration.Min, Duration.Max, this, Duration)
            {
                PossibleUnitValues = TimeUnits.ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t),
                Unit = EnumTypeConverter.GetDisplayName(Duration.Unit),
                Step = Duration.Step
            };

            var maintainLevelField = new CheckBoxPropertyField("Maintain Level", "If checked, the level of the carrier amplitude will be maintained after the slope.", PropertyHelper<AmplitudeSlope>.GetProperty(t => MaintainLevel), this) { Visible = _maintainLevelVisible };

            var res = new List<PropertyField>
            { 
                _durationField,
                maintainLevelField
            };
            // This command's own fields come first: duration, Maintain Level, then the six base
            // fields.
            res.AddRange(GetBaseProperties());

            return res;
        }

        public override bool Exists(ICoupler coupler)
        {
            var exists = base.Exists(coupler);
            // The cast cannot fail here, because the base returns true only for a
            // CouplerContactless and && skips the cast otherwise.
            if (exists && ((CouplerContactless) coupler).RfGenerationFeatureSupported.CarrierSlopeMaintainLevelSupported)
            {
                _maintainLevelVisible = true;
            }
            return exists;
        }

        protected override string GetAmplitudeDescription()
        {
            // Max is formatted with "#,###0", so the default 2 appears as "2".
            return string.Format("Maximum amplitude of the slope\r\nInitial state * max. amplitude is reached after the programmed duration.\r\nMinimum value = {0} (slope falling to 0% of unmodulated state (H initial))\r\nMaximum value = {1} (slope rising to 200% of unmodulated state (H initial))", Amplitude.Min, Amplitude.Max.ToString("#,###0"));
        }

        protected override string GetAmplitudeLabel()
        {
            return "Max. amplitude";
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The constructor sets defaults that the initializer then overrides. The
            // SelectedTrigger setter does not touch a description because no combo box exists yet.
            var clone = new AmplitudeSlope
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Occurences = Occurences,
                Timeout = Timeout,
                SelectedTrigger = SelectedTrigger,
                SelectedTriggerDelayUnit = SelectedTriggerDelayUnit,
                MaintainLevel = MaintainLevel,
            };
            // Each field object that is not null is replaced with its Clone(); one that is null
            // keeps the clone's constructor default.
            if (Amplitude != null) { clone.Amplitude = Amplitude.Clone(); }
            if (Duration != null) { clone.Duration = Duration.Clone(); }
            if (TriggerDelay != null) { clone.TriggerDelay = TriggerDelay.Clone(); }

            return clone;
        }

        #endregion
    }
}
