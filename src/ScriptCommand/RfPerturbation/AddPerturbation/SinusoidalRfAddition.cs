/*
 * Describes a sinusoidal RF superposition perturbation, set by a frequency in kHz and an amplitude
 * in percent. Each frequency change runs a callback that stores one period in nanoseconds as
 * Duration and then rebuilds the preview graph from a sine sample. The Frequency getter puts the
 * callback and limits back on a frequency object that lacks them, such as one assigned through the
 * setter. Repeats are shown to the user and are infinite by default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace LanraRa.ScriptCommand.RfPerturbation.AddPerturbation
{
    public class SinusoidalRfAddition : AddRfPerturbationCommand
    {
        public SinusoidalRfAddition() : base(ERfPerturbation.Sinusoid)
        {
            BaseArborescence.Add("RF Superposition");
            OccurencesVisible = true;
            InfiniteOccurrence = true;
            // UpdateDuration writes nanoseconds, so Duration's unit is fixed to match.
            Duration.Unit = MPSDK.Protocol.EUnit.Nanoseconds;
            Frequency = new DoubleUpDownFieldObject {
                Min = 0.001,
                Max = 1000,
                Step = 0.1,
                Value = 10,
                Digits = 3,
                UpdateControl = () => { UpdateDuration(); InitPoints(); }
            };
            // Syncs Duration to the default 10 kHz, which gives 100,000 ns, before the graph is
            // drawn.
            Frequency.UpdateControl();
            InitPoints();
        }

        public DoubleUpDownFieldObject Frequency
        {
            get
            {
                // Restores the callback and fixed limits only when the callback is missing,
                // leaving the value untouched.
                if (_frequency != null && _frequency.UpdateControl == null)
                {
                    _frequency.UpdateControl = () => { UpdateDuration(); InitPoints(); };
                    _frequency.Min = 0.001;
                    _frequency.Max = 1000;
                    _frequency.Step = 0.1;
                    _frequency.Digits = 3;
                }
                return _frequency;
            }
            set { _frequency = value; }
        }
        private void UpdateDuration()
        {
            Duration.Unit = MPSDK.Protocol.EUnit.Nanoseconds;
            // The period is 1/(f × 1000) seconds times 1e9, truncated to whole nanoseconds. For
            // example, 250 kHz gives 4000 ns.
            Duration.Value = (long)((1 / (Frequency.Value * 1000)) * (1000 * 1000 * 1000));
        }
        protected sealed override void InitPoints()
        {
            base.InitPoints();

            // Percent to fraction, so an amplitude of 40 gives a peak of 0.4.
            var amplitude = Amplitude.Value / 100;
            var xPoints = new List<double>();
            var yPoints1 = new List<double>();
            var yPoints2 = new List<double>();
            var step = 0d;

            // Builds 20 points, with the phase advancing π/10 per point.
            for (int i = 0; i < 20; i++)
            {
                var y = amplitude * Math.Sin(step);
                xPoints.Add(i);
                // The two traces are the same sine, one centred on 0 and one shifted up by 2.
                yPoints1.Add(y);
                yPoints2.Add(y + 2);
                step += Math.PI / 10;
            }

            // SetPoints is called after GraphPoints is replaced.
            GraphPoints = new PointLists { XPoints = xPoints, YPoints1 = yPoints1, YPoints2 = yPoints2 };
            SetPoints();
        }

        public override string DefaultName
        {
            get { return base.BaseDefaultName + ":RF Superposition"; }
        }

        public override string[] Arborescence
        {
            get { return BaseArborescence.ToArray(); }
        }

        public override string ToolTipText
        {
            get 
            { 
                return "Add sinusoidal RF modulation disturbance"; 
            }
        }
        public override string DescriptionText
        {
            get
            {
                return "This perturbation might by used to emulate the presence of parasitic low frequency magnetic field emitter (like line transformer or other electronics devices.)\r\n" +
                       "The superposition is defined by its amplitude in %. At 0.0% the perturbation is null, and at 100.0% the value is twice the nominal value.";
            }
        }
        public override string InParameter
        {
            get
                {
                // The amplitude is rounded to one decimal with the invariant culture. The
                // frequency is rounded to three decimals with the current culture.
                return "Frequency: " + Math.Round(Frequency.Value, 3) + " kHz - Modulation: " +
                       Math.Round(Amplitude.Value, 1).ToString(CultureInfo.InvariantCulture) + " %" +
                       " - Trigger: " + SelectedTrigger + " - Delay: " + TriggerDelay;
            }
        }
        public override IEnumerable<PropertyField> GetProperties()
        {
            var frequencyDescription =
                string.Format(
                    "Frequency of the perturbation modulation.\r\nMinimum value = {0} kHz.\r\nMaximum value = {1} kHz.",
                    Frequency.Min, Frequency.Max);
            // The field is bound to Frequency.Value, and its limits and digits come from the
            // Frequency object.
            _frequencyField = new DoubleNumericUpDownField("Frequency: ",
                                                  frequencyDescription,
                                                  PropertyHelper<SinusoidalRfAddition>.GetProperty(t => t.Frequency.Value),
                                                  FieldType.DoubleNumericUpDown,
                                                  Frequency.Min,
                                                  Frequency.Max,
                                                  Frequency.Digits,
                                                  this,
                                                  Frequency) { Unit = " kHz", Step = Frequency.Step};

            // The frequency field comes first, followed by the base fields.
            var properties = new List<PropertyField> { _frequencyField };
            properties.AddRange(GetBaseProperties());
            return properties;
        }
        
        protected override string GetAmplitudeDescription()
        {
            return string.Format("Amplitude added to the initial signal.\r\n" +
                                 "Minimum value = {0} (no modulation added to initial signal)\r\n" +
                                 "Maximum value = {1} (modulation added to the signal with a peak at initial value * 2)",
                                 Amplitude.Min, Amplitude.Max);
        }
        protected override string GetAmplitudeLabel()
        {
            return "Amplitude";
        }
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // Field objects are cloned after the scalar copies. Amplitude, Frequency, Duration and
            // TriggerDelay are each skipped when null.
            var cloned = new SinusoidalRfAddition
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Occurences = Occurences,
                InfiniteOccurrence = InfiniteOccurrence,
                Timeout = Timeout,
                SelectedTrigger = SelectedTrigger,
                SelectedTriggerDelayUnit = SelectedTriggerDelayUnit
            };

            if (Amplitude != null)
                cloned.Amplitude = Amplitude.Clone();
            if (Frequency != null)
                cloned.Frequency = Frequency.Clone();
            if (Duration != null)
                cloned.Duration = Duration.Clone();
            if (TriggerDelay != null)
                cloned.TriggerDelay = TriggerDelay.Clone();
            return cloned;
        }

        /// <summary>
        /// Assigned in GetProperties.
        /// </summary>
        private PropertyParameters.DoubleNumericUpDownField _frequencyField;
        private BusinessObjects.DoubleUpDownFieldObject _frequency;
    }
}
