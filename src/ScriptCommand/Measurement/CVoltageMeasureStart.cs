/*
 * Configures a periodic voltage measurement on a chosen contact that begins after a trigger
 * condition and a delay; the samples are fetched by a later command. Six serialized values (pin,
 * trigger, starting character, delay, sample count and period) are edited through combo and
 * numeric fields created in GetProperties. The pin and trigger combos and the starting-character
 * field are kept in members so that later setter calls can refill the choices and toggle the
 * field. InitializeValues and EnableDisableStartChar do nothing until GetProperties has built
 * those fields. ExecuteNative merges the starting character into the trigger code and calls
 * StartMeasure on the coupler's low-frequency voltage scope interface.
 */
using System;
using System.Collections.Generic;
using LanraRa.ScriptCommand.Bases;
using MPSDK;
using LanraRa.BusinessObjects;
using MPSDK.SmartCard;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.MPCom.Enumeration;
using MPModel.Exceptions;
using MPSDK.Scope;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.Measurement
{
    public class CVoltageMeasureStart: CAbstractCommand, IScriptCommand
    {
        #region Private fields
        private readonly string[] _arborescence = new string[] { "Measurement" , "Dynamic Measurement", "Start Dynamic Voltage Measure" };

        /// <summary>
        /// Used as the period field's up/down increment; stepping from MinPeriod gives 5, 10, 15 µs
        /// and so on.
        /// </summary>
        private const int StepPeriodUs = 5;
        /// <summary>
        /// The UI range starts at 1, yet the field defaults to 0, which ExecuteNative treats as no
        /// starting character.
        /// </summary>
        private const int MinStartChar = 1;
        private const int MaxStartChar = 512;

        private const int MinDelay = 0;
        /// <summary>
        /// Delay bound in microseconds: 20,000,000 µs is 20 seconds.
        /// </summary>
        private const int MaxDelay = 20000000;
        
        private const int MinSamples = 1;
        private const int MaxSamples = 8192;

        private const int MinPeriod = 5;
        private const int MaxPeriod = 2560;

        private int _delayUs;
        /// <summary>
        /// Defaults to the first entry of the shared voltage trigger list; a list with no entries
        /// would make construction throw.
        /// </summary>
        private CMeasureTrigger _measureTrigger = CMeasureTrigger.MeasureVoltageTriggerList[0];
        private int _nbSamples = 10;
        private int _periodUs = 5;
        private int _startingChar = 0;

        /// <summary>
        /// Kept after GetProperties so the SelectedPin and MeasureTrigger setters can update fields
        /// already handed out; null until then.
        /// </summary>
        private ComboBoxPropertyField _measureProperty;
        private ComboBoxPropertyField _pinProperty;
        private EPin _selectedPin;

        private NumericUpDownField _startingCharField;

        #endregion

        #region Public properties

        [XmlElement]
        public CMeasureTrigger MeasureTrigger
        {
            get { return _measureTrigger; }
            set
            {
                if (_measureTrigger != value)
                {
                    _measureTrigger = value;
                    // Updates the starting-character field's enabled state for the new trigger; it
                    // does nothing before GetProperties.
                    EnableDisableStartChar();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EPin SelectedPin
        {
            get { return _selectedPin; }
            set
            {
                if (_selectedPin != value)
                {
                    _selectedPin = value;
                    // Rebuilds both combo value lists and their defaults whenever the pin changes;
                    // it does nothing before GetProperties.
                    InitializeValues();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int DelayUs
        {
            get { return _delayUs; }
            set
            {
                if (_delayUs != value)
                {
                    _delayUs = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int NbSamples
        {
            get { return _nbSamples; }
            set
            {
                if (_nbSamples != value)
                {
                    _nbSamples = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int PeriodUs
        {
            get { return _periodUs; }
            set
            {
                if (_periodUs != value)
                {
                    _periodUs = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int StartingChar
        {
            get { return _startingChar; }
            set
            {
                if (_startingChar != value)
                {
                    _startingChar = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        #endregion


        #region Command builder

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> properties = new List<PropertyField>();

            // Create "Pin" property
            _pinProperty = new ComboBoxPropertyField(
                "Pin",
                "Contact to be measured.",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.SelectedPin),
                this);

            // Create "Measure Trigger" property
            _measureProperty = new ComboBoxPropertyField(
                "Measure Trigger",
                "Trigger condition. The measure will start when the trigger condition will be reached.",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.MeasureTrigger),
                this);

            properties.Add(_pinProperty);
            properties.Add(_measureProperty);

            // Create "Starting Char" property
            _startingCharField = new NumericUpDownField(
                "Starting Character",
                "Character occurrence (from " + MinStartChar + " to " + MaxStartChar + "). ",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.StartingChar),
                FieldType.NumericUpDown,
                MinStartChar,
                MaxStartChar,
                this) { Enable = IsEnabledStartingChar() };

            properties.Add(_startingCharField);

            // Create "Period" property
            NumericUpDownField periodField = new NumericUpDownField(
                "Period",
                "Defines the time between two measurements.",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.PeriodUs),
                FieldType.NumericUpDown,
                MinPeriod,
                MaxPeriod,
                this) { Unit = "µs", Step = StepPeriodUs };
            properties.Add(periodField);

            // Create "Delay" property
            NumericUpDownField delayField = new NumericUpDownField(
                "Trigger Delay",
                "Waiting time between the condition and the first measurement expressed in μs. It must be a multiple of period value.",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.DelayUs),
                FieldType.NumericUpDown,
                MinDelay,
                MaxDelay,
                this) { Unit = "µs" };
            properties.Add(delayField);

            // Create "Samples nb" property
            properties.Add( new NumericUpDownField(
                "Samples Number",
                "Number of samples used to compute the current average",
                PropertyHelper<CVoltageMeasureStart>.GetProperty(t => t.NbSamples),
                FieldType.NumericUpDown,
                MinSamples,
                MaxSamples,
                this));

            // Called last because both helpers return early while the fields they touch are null;
            // here they fill the combo lists and defaults and re-apply the enabled state.
            InitializeValues();
            EnableDisableStartChar();

            return properties;
        }

        private void InitializeValues()
        {
            // Before GetProperties the combo fields do not exist, so calls from setters and from
            // clones have no effect.
            if (_pinProperty == null || _measureProperty == null)
            {
                return;
            }

            var possibleValuesPin = new Dictionary<string, object>();
            var possibleValuesTrigger = new Dictionary<string, object>();

            // With no plugin coupler, both lists stay empty and are still assigned, which clears
            // any earlier choices.
            if (CScriptPlugin.Coupler != null)
            {
                // The choices come from the low-frequency measure-current scope interface; when
                // the coupler lacks it, the as-cast yields null and the lists stay empty.
                var desFire = CScriptPlugin.Coupler.GetScopeInterface(EScopeInterface.LowFreq_MeasureCurrent) as ILowFreqMeasureCurrent;

                // possible Measure triggers <label, value>
                if (desFire != null)
                {
                    foreach (CMeasureTrigger trigger in desFire.AvailableTriggers)
                    {
                        // Keyed by the trigger's ToString text; Dictionary.Add throws
                        // ArgumentException if two triggers render the same text.
                        possibleValuesTrigger.Add(trigger.ToString(), trigger);
                    }
                }

                // possible measure pins <label, value>
                if (desFire != null)
                {
                    foreach (CMeasurePin pin in desFire.AvailablePins)
                    {
                        // Keyed by the pin's display name and mapped to the enum value; duplicate
                        // display names would make Add throw.
                        possibleValuesPin.Add(EnumTypeConverter.GetDisplayName(pin.Pin), pin.Pin);
                    }
                }
            }

            _pinProperty.PossibleValues = possibleValuesPin;
            // The default is the display name of the current pin, which need not match any key if
            // the coupler offers other pins.
            _pinProperty.DefaultValue = EnumTypeConverter.GetDisplayName(SelectedPin);

            _measureProperty.PossibleValues = possibleValuesTrigger;
            // The trigger default is left untouched when no trigger is set.
            if (MeasureTrigger != null)
            {
                _measureProperty.DefaultValue = MeasureTrigger.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Method that enable or disable the Starting char property 
        /// </summary>
        private void EnableDisableStartChar()
        {
            // Skipped before GetProperties and when the trigger is null, so a null trigger keeps
            // the field's previous state even though IsEnabledStartingChar would return true.
            if(_startingCharField != null && MeasureTrigger != null)
                _startingCharField.Enable = IsEnabledStartingChar();
        }

        /// <summary>
        /// Return true if the starting char property is enable, flase oterwhise
        /// </summary>
        /// <returns></returns>
        private bool IsEnabledStartingChar()
        {
            // Compares the label against the ToString text of eight beginning- or end-of-character
            // triggers, and a null trigger counts as enabled. Any other label disables the field
            // and makes ExecuteNative ignore StartingChar.
            return MeasureTrigger == null ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_CLF.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_ICC.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_IFD.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_UICC.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_USB_HOST.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_USB_SLAVE.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.END_CHAR_ICC.ToString() ||
               MeasureTrigger.Label == CMeasureTrigger.END_CHAR_IFD.ToString();
        }

        #region Command execution

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Measurement:Start Dynamic Voltage Measure"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Builds a one-line summary: every "Pin" substring is removed from the pin's enum
            // name, and the trigger is rendered through its ToString.
            get { return "Pin: " + _selectedPin.ToString().Replace("Pin", string.Empty) + " Measure trigger: " + _measureTrigger +
                        " Starting Char: " + _startingChar + " Delay: " + _delayUs + " Nb Samples: " + _nbSamples +
                        " Period: " + _periodUs; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var scope = coupler.GetScopeInterface(EScopeInterface.LowFreq_MeasureVoltage) as ILowFreqMeasureVoltage;
            return scope != null;
        }

        public override string ToolTipText
        {
            get { return "Start voltage measure"; }
        }
        public override string DescriptionText
        {
            get { return "Initialise the system in order to measure the voltage periodically after the detection of an event on the IO line and after a predefined time. This permits to get several measurements at given times. The\nmeasurements are downloaded using GetVoltageMeasure command."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Name and ExpectedReturnCode are not copied. The MeasureTrigger and SelectedPin
            // setters run here, but their UI helpers do nothing because the new clone has no
            // fields yet.
            CVoltageMeasureStart voltageMeasureStartClone = new CVoltageMeasureStart
            {
                DelayUs = _delayUs,
                MeasureTrigger = _measureTrigger,
                NbSamples = NbSamples,
                PeriodUs = PeriodUs,
                SelectedPin = SelectedPin,
                StartingChar = _startingChar
            };

            return voltageMeasureStartClone;
        }

        #endregion Command exécution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The starting character is OR'ed into the trigger value only when it is non-zero and
            // the trigger is a character trigger: a value of 0x1000 with StartingChar 3 becomes
            // 0x1003. Bits already set in the trigger value stay set, so overlapping bits merge
            // rather than add.
            uint typeTrigger = MeasureTrigger.Value;
            if (StartingChar != 0 && IsEnabledStartingChar())
                typeTrigger = typeTrigger | (uint)StartingChar;

            // Direct cast: relies on Exists having confirmed the voltage scope interface for this
            // coupler.
            ILowFreqMeasureVoltage voltageMeasure = (ILowFreqMeasureVoltage)coupler.GetScopeInterface(EScopeInterface.LowFreq_MeasureVoltage);
            // Delay, sample count and period are passed as stored, without re-checking the UI
            // ranges.
            voltageMeasure.StartMeasure(SelectedPin, typeTrigger, DelayUs, NbSamples, PeriodUs);
        }
    }
}
