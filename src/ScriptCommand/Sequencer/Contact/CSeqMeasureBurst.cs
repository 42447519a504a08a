/*
 * Configures and runs a current burst measurement, with an optional voltage measurement, as a
 * sequencer command. Each public setting keeps its own serialized backing field and also pushes
 * its value into a CMeasureBurst. That object is created on first use from CScriptPlugin.Coupler,
 * together with the coupler's burst scope interface. GetProperties builds the editor fields, keeps
 * the range, sample-count and period fields, and fills them from the interface's pin capabilities.
 * Before that call the Initialize and Enable helpers do nothing because those fields are still
 * null; afterwards, changes to the pins, sample count or advanced flag refresh them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Scope;
using MPSDK.SmartCard;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    [Serializable]
    public class CSeqMeasureBurst : CSeqCommandBase
    {
        #region Fields

        /// <summary>
        /// Lower period bound, in nanoseconds as the period field's unit shows, for every sample
        /// count except 512K.
        /// </summary>
        private const int MinPeriodValue = 20;
        /// <summary>
        /// Lower period bound used instead of MinPeriodValue when 512K samples are selected.
        /// </summary>
        private const int MinPeriodValue512 = 40;
        /// <summary>
        /// Upper period bound, the same whatever the sample count.
        /// </summary>
        private const int MaxPeriodValue = 5120;

        /// <summary>
        /// Only reached through MeasureBurst, which creates it lazily; reading this field directly
        /// may give null.
        /// </summary>
        private CMeasureBurst _measureBurst;

        /// <summary>
        /// These three fields stay null until GetProperties runs. The helper methods test for null
        /// and return early, so the setters can run, for example during deserialization, before any
        /// editor exists.
        /// </summary>
        private ComboBoxPropertyField _rangeField;
        private ComboBoxPropertyField _sampleCountField;
        private NumericUpDownField _periodField;
        /// <summary>
        /// Assigned only together with _measureBurst. It is null when there is no coupler, or when
        /// the coupler's scope interface is not an IBurstMeasure.
        /// </summary>
        private IBurstMeasure _burstInterface;

        #endregion

        #region Properties

        /// <summary>
        /// Arborescence in HMI.
        /// </summary>
        private readonly string[] _arborescence = new[]
                                                  {
                                                      "Sequencer",
                                                      "Add (Measure)",
                                                      "Burst",
                                                  };

        /// <summary>
        /// Minimal period value according to the sample count
        /// </summary>
        [XmlIgnore]
        private int MinPeriod
        {
            get
            {
                // Example: BURST_512K_SAMPLES gives 40, while BURST_256K_SAMPLES gives 20.
                return (SampleCount == EBurstSampleCount.BURST_512K_SAMPLES) ? MinPeriodValue512 : MinPeriodValue;
            }
        }

        /// <summary>
        /// Measure burst instance
        /// </summary>
        [XmlIgnore]
        private CMeasureBurst MeasureBurst
        {
            get
            {
                // Creation happens only once. The coupler present at the first access decides
                // whether the object is bound to it and whether _burstInterface is set; a coupler
                // that appears later is not picked up.
                if (_measureBurst == null)
                {
                    if (CScriptPlugin.Coupler != null)
                    {
                        _measureBurst = new CMeasureBurst(CScriptPlugin.Coupler);
                        _burstInterface = CScriptPlugin.Coupler.GetScopeInterface(EScopeInterface.BURST_MEASURE) as IBurstMeasure;
                    }
                    else
                    {
                        _measureBurst = new CMeasureBurst();
                        _burstInterface = null;
                    }

                    // Forwards the burst object's property changes to the inherited handler.
                    _measureBurst.PropertyChanged += parameter_PropertyChanged;
                }

                return _measureBurst;
            }
        }


        /// <summary>
        /// Indicates whether we must manage Period / sample count
        /// </summary>
        private bool _enableAdvancedConfig = false;

        /// <summary>
        /// Manage Period + Sample count or not
        /// </summary>
        [XmlElement]
        public bool EnablePeriodAndSampleCount
        {
            get
            {
                return _enableAdvancedConfig;
            }
            set
            {
                // These two writes come before the equality check, so the burst object is updated
                // even when the flag is unchanged, for example when the default false is assigned
                // again.
                MeasureBurst.EnablePeriod = value;
                MeasureBurst.EnableSampleCount = value;

                if (_enableAdvancedConfig == value)
                {
                    return;
                }

                _enableAdvancedConfig = value;

                // EnableAdvancedConfig reads the flags just written to MeasureBurst, not
                // _enableAdvancedConfig, so the writes above must come first.
                EnableAdvancedConfig();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Current measure pin
        /// </summary>
        private EPin _currentPin = EPin.VCC;
        [XmlElement]
        public EPin CurrentPin
        {
            get
            {
                return _currentPin;
            }
            set
            {
                // Pushed before the equality check, so the burst object matches even when the
                // default VCC is assigned again.
                MeasureBurst.Pin = value;

                if (_currentPin == value)
                {
                    return;
                }

                _currentPin = value;

                // A different pin can offer a different set of ranges, and 512K samples are only
                // offered for VCC, so both lists are rebuilt.
                InitializeRanges();
                InitializeSampleCount();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Period property
        /// </summary>
        private int _period = MinPeriodValue;
        [XmlElement]
        public int Period
        {
            get
            {
                return _period;
            }
            set
            {
                // Every assignment reaches the burst object and raises the description event, with
                // no equality or bounds check here. The 20 or 40 to 5120 ns limits are applied
                // only through the period field.
                _period = value;

                MeasureBurst.Period = _period;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sample count property
        /// </summary>
        private EBurstSampleCount _sampleCount = EBurstSampleCount.BURST_256K_SAMPLES;
        [XmlElement]
        public EBurstSampleCount SampleCount
        {
            get
            {
                return _sampleCount;
            }
            set
            {
                MeasureBurst.SampleCount = value;

                if (_sampleCount == value)
                {
                    return;
                }

                _sampleCount = value;

                // Switching to or from 512K moves the period field's minimum between 40 and 20;
                // the stored period itself is left as it is.
                UpdatePeriodField();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Range property
        /// </summary>
        private ECurrentRange _range = ECurrentRange.CURRENT_RANGE_1A;
        [XmlElement]
        public ECurrentRange Range
        {
            get
            {
                return _range;
            }
            set
            {
                // No list is rebuilt here, since the range choices depend only on the current pin.
                _range = value;

                MeasureBurst.Range = _range;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Voltage measurement pin
        /// </summary>
        private EPin _voltagePin = EPin.VCC;
        [XmlElement]
        public EPin PinVoltage
        {
            get
            {
                return _voltagePin;
            }
            set
            {
                MeasureBurst.PinVoltage = value;

                if (_voltagePin == value)
                {
                    return;
                }

                _voltagePin = value;
                // The 512K option requires that no voltage pin is selected, so the sample-count
                // list depends on this value; the ranges do not and are left alone.
                InitializeSampleCount();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region Overrides

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Burst"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Takes the part after the last underscore of the enum name, so CURRENT_RANGE_1A
                // shows as 1A.
                string[] rangeSplitted = MeasureBurst.Range.ToString().Split('_');
                string voltagePin = "None";
                // EPin.NONE is shown as the word None instead of its enum name.
                if(MeasureBurst.PinVoltage != EPin.NONE)
                {
                    voltagePin = MeasureBurst.PinVoltage.ToString();
                }
                // Values are read from MeasureBurst, not from the wrapper fields. Example: pin
                // VCC, range CURRENT_RANGE_1A and voltage pin NONE give "Current Measure on VCC -
                // Current Range: 1A - Voltage Measure on None".
                return "Current Measure on " + MeasureBurst.Pin + " - Current Range: " + rangeSplitted[rangeSplitted.Length - 1] + " - Voltage Measure on " + voltagePin;
            }
        }

        /// <summary>
        ///    Checks if core supports the sequence
        /// </summary>
        /// <param name="coupler">Coupler interface</param>
        /// <returns>true if sequence is recognized</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.MEASURE_BURST);
        }

        public override string ToolTipText
        {
            get { return "Measure burst"; }
        }

        public override string DescriptionText
        {
            get { return "Launches a current burst measurement"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Gets fields composing the command box.
        /// </summary>
        /// <returns>A list of <see cref="PropertyField"/></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            Dictionary<string, object> pinsPossibleValues = new Dictionary<string, object>();
            // Reading MeasureBurst first forces its lazy creation, which is what assigns
            // _burstInterface; on a fresh command the interface check would otherwise see null.
            // Without an interface, the pin list stays empty.
            if (MeasureBurst != null && _burstInterface != null && _burstInterface.CurrentPinAvailable != null)
            {
                // Keys are display names, so ToDictionary throws ArgumentException if two
                // available pins share a display name.
                pinsPossibleValues = _burstInterface.CurrentPinAvailable.Select(t => t.Pin).ToDictionary(t => t.GetDisplayName(), t => (object)t);
            }
            ComboBoxPropertyField currentPin = new ComboBoxPropertyField("Current Measure Pin", "Pin on which the measurement will happen .",
                                            PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.CurrentPin), this)
            {
                PossibleValues = pinsPossibleValues,
                DefaultValue = CurrentPin.GetDisplayName()
            };

            CheckBoxPropertyField advancedMode = new CheckBoxPropertyField("Enable advanced sampling configuration", "If enabled, hte periuod and the sample count can be specified",
                                                    PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.EnablePeriodAndSampleCount), this, this);

            // The minimum is taken from the sample count at build time, and UpdatePeriodField
            // adjusts it later.
            _periodField = new NumericUpDownField("Period", "Define the period between two samples",
                                PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.Period),
                                FieldType.NumericUpDown, MinPeriod, MaxPeriodValue, this)
            {
                Unit = "ns"
            };

            _sampleCountField = new ComboBoxPropertyField("Sample count", "Define the amount of measurement that will be done.\r\nPossible values are:\r\n- 512k measurements.Available only for current measurement on PIN_VCC with no voltage measurement selected. Minimum period is 40 ns.\r\n- 256k measurements\r\n- 128k measurements\r\n- 64k measurements\r\n- 32k measurements",
                                PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.SampleCount), this);

            _rangeField = new ComboBoxPropertyField("Range", "Defines the range that will be used for the current measure.",
                                PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.Range), this, this);

            ComboBoxPropertyField voltagePin = new ComboBoxPropertyField("Voltage Measure Pin", "Defines the pin on which the voltage measure will happen. ",
                                    PropertyHelper<CSeqMeasureBurst>.GetProperty(t => t.PinVoltage), this, this);

            // Voltage choices come from the interface, plus a final None entry mapped to
            // EPin.NONE. With no interface or an empty list, the field is disabled and gets no
            // choices.
            if (_burstInterface != null && _burstInterface.VoltagePinAvailable != null && _burstInterface.VoltagePinAvailable.Length > 0)
            {
                Dictionary<string, object> voltagePossibleValues =
                    _burstInterface.VoltagePinAvailable.Select(t => t.Pin).ToDictionary(t => t.GetDisplayName(), t => (object)t);
                voltagePossibleValues.Add("None", EPin.NONE);
                voltagePin.PossibleValues = voltagePossibleValues;
                // The default is a display-string key, matching the keys of the dictionary just
                // built.
                voltagePin.DefaultValue = (PinVoltage == EPin.NONE) ? "None" : PinVoltage.GetDisplayName();
            }
            else
            {
                voltagePin.Enable = false;
            }

            // These calls must follow the field assignments above; called earlier, they would find
            // null fields and do nothing.
            InitializeRanges();
            InitializeSampleCount();
            EnableAdvancedConfig();


            return new List<PropertyField>()
            {
                currentPin,
                advancedMode,
                _periodField,
                _sampleCountField,
                _rangeField,
                voltagePin
            };
        }

        #endregion

        /// <summary>
        /// Initialize the sample count field
        /// </summary>
        private void InitializeSampleCount()
        {
            if (_sampleCountField == null)
            {
                return;
            }

            // The four smaller sample counts are always offered.
            Dictionary<string, object> possibleValues =
                        new Dictionary<string, object>
                            {
                                {
                                    EBurstSampleCount.BURST_32K_SAMPLES.GetDisplayName(),
                                    EBurstSampleCount.BURST_32K_SAMPLES
                                },
                                {
                                    EBurstSampleCount.BURST_64K_SAMPLES.GetDisplayName(),
                                    EBurstSampleCount.BURST_64K_SAMPLES
                                },
                                {
                                    EBurstSampleCount.BURST_128K_SAMPLES.GetDisplayName(),
                                    EBurstSampleCount.BURST_128K_SAMPLES
                                },
                                {
                                    EBurstSampleCount.BURST_256K_SAMPLES.GetDisplayName(),
                                    EBurstSampleCount.BURST_256K_SAMPLES
                                },
                            };

            // 512 kSamples available only for current burst on VCC input
            if (CurrentPin == EPin.VCC && PinVoltage == EPin.NONE)
            {
                possibleValues.Add(EBurstSampleCount.BURST_512K_SAMPLES.GetDisplayName(), EBurstSampleCount.BURST_512K_SAMPLES);
            }

            _sampleCountField.PossibleValues = possibleValues;
            _sampleCountField.DefaultValue = SampleCount.GetDisplayName();
        }

        /// <summary>
        /// Initialize the ranges field
        /// </summary>
        private void InitializeRanges()
        {
            // Without the range field, a burst interface or any available current pin there is
            // nothing to build, so the field keeps its previous choices.
            if (_rangeField == null || _burstInterface == null || _burstInterface.CurrentPinAvailable == null || _burstInterface.CurrentPinAvailable.Length <= 0)
            {
                return;
            }

            CMeasurePin currentPin = _burstInterface.CurrentPinAvailable.FirstOrDefault(t => t.Pin == CurrentPin);

            // A pin that the interface does not list leaves the range choices unchanged.
            if (currentPin == null)
            {
                return;
            }

            _rangeField.PossibleValues = currentPin.Ranges.Keys.ToDictionary(t => t.GetDisplayName(), t => (object)t);
            string range = Range.GetDisplayName();
            // Falls back to the first offered range when the current one is not available on this
            // pin. Example: if Range is 1A but the pin lists only other ranges, the first of those
            // becomes the default. Range itself is not changed here.
            _rangeField.DefaultValue = _rangeField.PossibleValues.ContainsKey(range) ? range : _rangeField.PossibleValues.Keys.First();
        }

        /// <summary>
        /// Enable / Disable period and sample count
        /// </summary>
        private void EnableAdvancedConfig()
        {
            if (_periodField == null || _sampleCountField == null)
            {
                return;
            }

            // The enabled state follows the burst object's flags, which EnablePeriodAndSampleCount
            // sets together, so both fields switch as one.
            _periodField.Enable = MeasureBurst.EnablePeriod;
            _sampleCountField.Enable = MeasureBurst.EnableSampleCount;
        }

        /// <summary>
        /// Update period field base on sample count
        /// </summary>
        private void UpdatePeriodField()
        {
            if (_periodField == null)
            {
                return;
            }

            // Only the minimum is updated; the maximum stays at MaxPeriodValue.
            _periodField.MinValue = MinPeriod;
        }

        /// <summary>
        ///   Clone this command
        /// </summary>
        /// <returns>A copy of this commmand</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CSeqMeasureBurst cseqBurst = new CSeqMeasureBurst();
            // The burst object state and the wrapper's own backing fields are both copied.
            cseqBurst.MeasureBurst.Copy(MeasureBurst);
            // Backing fields are set directly, bypassing the setters, so no description event
            // fires and no editor refresh runs on the clone.
            cseqBurst._currentPin = _currentPin;
            cseqBurst._period = _period;
            cseqBurst._range = _range;
            cseqBurst._sampleCount = _sampleCount;
            cseqBurst._voltagePin = _voltagePin;
            cseqBurst._enableAdvancedConfig = _enableAdvancedConfig;

            return cseqBurst;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // MeasureBurst, not the raw field, is passed, so a command that was never configured
            // still runs with a created burst object. A false return marks the result as failed.
            if (!ExecuteNativeCommand(MeasureBurst, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
