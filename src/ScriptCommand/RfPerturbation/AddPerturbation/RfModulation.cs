/*
 * Describes an RF intermodulation perturbation, set by a modulation frequency in kHz and a
 * modulation depth in percent. Frequency drives Duration: each frequency change sets Duration to
 * one period in nanoseconds and redraws the preview graph. The Frequency getter re-attaches that
 * callback and its limits to a frequency object that has none, such as one assigned through the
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
    public class RfModulation : AddRfPerturbationCommand
    {
        public RfModulation() : base(ERfPerturbation.Rfsuperposition)
        {
            BaseArborescence.Add("RF Intermodulation");
            OccurencesVisible = true;
            InfiniteOccurrence = true;
            // Duration is kept in nanoseconds because UpdateDuration writes a nanosecond count.
            Duration.Unit = MPSDK.Protocol.EUnit.Nanoseconds;
            Frequency = new DoubleUpDownFieldObject
            {
                Min = 0.001,
                Max = 1000,
                Step = 0.1,
                Value = 10,
                Digits = 3,
                UpdateControl = () => { UpdateDuration(); InitPoints(); }
            };
            // Runs the callback once so Duration matches the default 10 kHz: 1e9 × 1/(10 × 1000)
            // gives 100,000 ns.
            Frequency.UpdateControl();
            InitPoints();
        }

        public DoubleUpDownFieldObject Frequency
        {
            get
            {
                // A frequency object without a callback would leave Duration and the graph stale,
                // so the getter restores the callback and fixed limits.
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
            // One period in nanoseconds, truncated by the cast. For example, 1000 kHz gives 1000
            // ns and the 0.001 kHz minimum gives 1,000,000,000 ns.
            Duration.Value = (long)((1000 * 1000 * 1000) * (1 / (Frequency.Value * 1000)));
        }
        protected sealed override void InitPoints()
        {
            base.InitPoints();
            var xPoints = new List<double>();
            var yPointsPos = new List<double>(); 
            var yPointsNeg = new List<double>(); 
            // Converts the percentage to a fraction, so 100 % gives 1.
            var amplitude = Amplitude.Value/100;

            var step = 0d;
            // Takes 20 samples spaced π/10 apart, covering 0 to 19π/10, which is just short of one
            // full sine period.
            for (int i = 0; i < 20; i++)
            {
                var y = amplitude * Math.Sin(step);
                xPoints.Add(i);
                // The upper trace swings around 3 and the lower trace mirrors it around −3. For
                // example, 50 % peaks at 3.5 and −3.5.
                yPointsPos.Add(3 + y);
                yPointsNeg.Add(-3 - y);
                step += Math.PI / 10;
            }

            GraphPoints = new PointLists { XPoints = xPoints, YPoints1 = yPointsPos, YPoints2 = yPointsNeg };
            SetPoints();
        }

        public override string DefaultName
        {
            get { return base.BaseDefaultName + ":RF Intermodulation"; }
        }
        public override string[] Arborescence
        {
            get { return BaseArborescence.ToArray(); }
        }

        public override string ToolTipText
        {
            get 
            {
                return "Add RF modulation disturbance"; 
            }
        }
        public override string DescriptionText
        {
            get
            {
                return "This perturbation might by used to emulate the presence of an other RFID poller in proximity.\r\n" +
                       "This intermodulation is defined by it's intermodulation index. At 0.0% the perturbation is null, and at 100.0% the perturbation is twice the nominal value.";
            }
        }
        public override string InParameter
        {
            get
                {
                // Only the modulation value uses the invariant culture. The frequency is formatted
                // with the current culture.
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
            
            // Takes the field's bounds, digits and step from the Frequency object, and stores the
            // field in _frequencyField.
            _frequencyField = new DoubleNumericUpDownField("Frequency: ",
                                                  frequencyDescription,
                                                  PropertyHelper<RfModulation>.GetProperty(t => t.Frequency.Value),
                                                  FieldType.DoubleNumericUpDown,
                                                  Frequency.Min,
                                                  Frequency.Max,
                                                  Frequency.Digits,
                                                  this,
                                                  Frequency)
                {
                    Unit = " kHz",
                    Step = Frequency.Step
                };

            var properties = new List<PropertyField> { _frequencyField };
            properties.AddRange(GetBaseProperties());
            return properties;
        }
        protected override string GetAmplitudeDescription()
        {
            return string.Format("Modulation added to the initial signal.\r\n" +
                "Minimum value = {0} (no modulation added to initial signal)\r\n" +
                "Maximum value = {1} (modulation added to the signal with a peak at initial value * 2)", 
                Amplitude.Min, Amplitude.Max);
        }
        protected override string GetAmplitudeLabel()
        {
            return "Modulation";
        }

        public override Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // Copies InfiniteOccurrence as well as the repeat count. Frequency is cloned before
            // Duration, so the copied Duration is the last value assigned.
            var cloned = new RfModulation
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,
                Occurences = this.Occurences,
                InfiniteOccurrence = this.InfiniteOccurrence,
                Timeout = this.Timeout,
                SelectedTrigger = this.SelectedTrigger,
                SelectedTriggerDelayUnit = this.SelectedTriggerDelayUnit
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
        /// Set by GetProperties.
        /// </summary>
        private DoubleNumericUpDownField _frequencyField;
        private DoubleUpDownFieldObject _frequency;
    }
}
