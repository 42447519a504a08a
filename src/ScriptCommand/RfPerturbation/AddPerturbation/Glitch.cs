/*
 * Describes a glitch RF perturbation, which steps the field amplitude to a set factor for a set
 * duration and then returns to nominal. The constructor fixes the amplitude and duration limits
 * and the offered time units, then builds the preview graph. Duration's UpdateControl callback
 * refreshes the duration field that GetProperties creates and stores. GetParameters starts from
 * the base parameters and replaces the amplitude with a scaled value. CloneWithSameArgs copies the
 * scalar settings and replaces each field object with its Clone() result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RfPerturbation.AddPerturbation
{
    public class Glitch : AddRfPerturbationCommand
    {
        public Glitch() : base(ERfPerturbation.Glitch)
        {
            // Appends "Glitch" below the base tree path, so Arborescence returns the base entries
            // followed by this name.
            BaseArborescence.Add("Glitch");
            TimeUnits = new List<EUnit>
                {
                    EUnit.Nanoseconds,
                    EUnit.Microseconds,
                    EUnit.Milliseconds
                };
            // The amplitude is a factor of the nominal level, from 0 to 2 with three decimals. The
            // default 1.5 raises the field by half.
            Amplitude.Value = 1.5;
            Amplitude.Min = 0;
            Amplitude.Max = 2;
            Amplitude.Digits = 3;
            Amplitude.Step = 0.01;
            // MinValueNs 1000 sets a 1000 ns floor on the duration. Min and Value are in
            // Duration's own unit.
            Duration.MinValueNs = 1000;
            Duration.Min = 1;
            Duration.Value = 10;
            // The callback refreshes _durationField through UpdateTimeControl, so it has effect
            // only once GetProperties has built that field.
            Duration.UpdateControl = () => UpdateTimeControl(_durationField, Duration);
            InitPoints();
        }

        protected override void SetDurationUpdateControl()
        {
            // Attaches the same refresh callback the constructor sets.
            Duration.UpdateControl = () => UpdateTimeControl(_durationField, Duration);
        }

        protected override string GetAmplitudeUnit()
        {
            // The amplitude is a plain factor, so it carries no unit text.
            return string.Empty;
        }

        protected sealed override void InitPoints()
        {
            base.InitPoints();

            // Gives the glitch width on the graph's x axis, from ConvertValue applied to
            // Duration's value with microseconds and Duration's unit.
            var durationDivider = TimeFieldObject.ConvertValue(Duration.Value, EUnit.Microseconds, Duration.Unit);

            var xPoints = new List<double>();
            var yPoints1 = new List<double>();
            var yPoints2 = new List<double>();

            // Draws a mirrored envelope at ±1 from x 0 to 49. Repeating x 49 with a new y draws a
            // vertical edge up to ±amplitude, which is held for the width and then drops back to
            // ±1 until 50 units after the glitch. For example, width 10 and amplitude 1.5 give
            // 0→49 at 1, 49→59 at 1.5, and 59→109 at 1.
            xPoints.Add(0);
            yPoints1.Add(1);
            yPoints2.Add(-1);

            xPoints.Add(49);
            yPoints1.Add(1);
            yPoints2.Add(-1);

            var amplitude = Amplitude.Value;
            xPoints.Add(49);
            yPoints1.Add(amplitude);
            yPoints2.Add(-amplitude);

            xPoints.Add(49 + durationDivider);
            yPoints1.Add(amplitude);
            yPoints2.Add(-amplitude);

            xPoints.Add(49 + durationDivider);
            yPoints1.Add(1);
            yPoints2.Add(-1);

            xPoints.Add(99 + durationDivider);
            yPoints1.Add(1);
            yPoints2.Add(-1);

            GraphPoints = new PointLists { XPoints = xPoints, YPoints1 = yPoints1, YPoints2 = yPoints2 };
            SetPoints();
        }

        public override MPSDK.MPCom.Misc.RfPerturbationParameters GetParameters()
        {
            var parameters = base.GetParameters();
            // The device value is the factor times 100, so 1.5 is sent as 150.
            parameters.Amplitude = Amplitude.Value * 100;
            return parameters;

        }
        public override string DefaultName
        {
            get { return base.BaseDefaultName + ":Glitch"; }
        }
        public override string[] Arborescence
        {
            get { return BaseArborescence.ToArray(); }
        }

        public override string ToolTipText
        {
            get
            {
                return "Add glitch disturbance"; 
            }
        }
        public override string DescriptionText
        {
            get
            {
                return "Creates a glitch on the RF field. This perturbation might by used to emulate the transient perturbation generated in the air-interface produce by transients currents in some electronics devices (emulates switch-mode power supply).\r\n" +
                       "The glitch is defined by its amplitude and its duration.";
            }
        }
        public override string InParameter
        {
            get
            {
                var inParam = "Duration: " + Duration + " - Amplitude: " +
                               Math.Round(Amplitude.Value, 3);
                // The repeat count is shown only when it is above one.
                if (Occurences > 1)
                {
                    inParam += " - Repeat: " + Occurences;
                }
                inParam += " - Trigger: " + SelectedTrigger + " - Delay: " + TriggerDelay;
                return inParam;
            }
        }
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The callback refreshes the stored field. Unit choices are keyed by each TimeUnits
            // entry's display name.
            _durationField = new LongNumericUpDownUnitField("Duration: ",
                                                  "Duration of the glitch (in ns)",
                                                  PropertyHelper<AmplitudeSlope>.GetProperty(t => t.Duration.Value),
                                                  PropertyHelper<AmplitudeSlope>.GetProperty(t => t.Duration.Unit),
                                                  FieldType.NumericUpDownUnit,
                                                  Duration.Min,
                                                  Duration.Max,
                                                  this,
                                                  Duration)
            {
                PossibleUnitValues = TimeUnits.ToDictionary(t => t.GetDisplayName(), t => (object)t), // object to force type for dictionary
                Unit = Duration.Unit.GetDisplayName(),
                Step = Duration.Step
            };
            // The duration field comes first, followed by the shared base fields.
            var properties = new List<PropertyField> { _durationField };
            properties.AddRange(GetBaseProperties());
            return properties;
        }
        protected override string GetAmplitudeDescription()
        {
            return "Amplitude of the perturbation applied on the initial state during the programmed duration.\r\n" +
            string.Format("Minimum value = {0}\r\n" +
            "Maximum value = {1}", Amplitude.Min, Amplitude.Max.ToString("#,###0"));
        }
        protected override string GetAmplitudeLabel()
        {
            return "Amplitude";
        }
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // The new instance's constructor has already built default graph points. The cloned
            // field objects are assigned after that.
            var cloned = new Glitch
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                Occurences = this.Occurences,
                Timeout = this.Timeout,
                SelectedTrigger = this.SelectedTrigger,
                SelectedTriggerDelayUnit = this.SelectedTriggerDelayUnit
            };

            if (Amplitude != null)
                cloned.Amplitude = Amplitude.Clone();
            if (Duration != null)
                cloned.Duration = Duration.Clone();
            if (TriggerDelay != null)
                cloned.TriggerDelay = TriggerDelay.Clone();
            return cloned;
        }

        /// <summary>
        /// Set by GetProperties and used by the Duration refresh callback.
        /// </summary>
        private PropertyParameters.LongNumericUpDownUnitField _durationField;
    }
}
