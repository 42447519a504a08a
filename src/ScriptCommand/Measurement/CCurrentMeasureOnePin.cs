/*
 * Performs one averaged current measurement on a single contact. The user picks a pin, a current
 * range and a sample count, and ExecuteNative passes them to the coupler's current-measure
 * interface and writes the result in nA to Result. The pin and range choices in the editor come
 * from the pins reported by the plugin's coupler. The range list is rebuilt from the chosen pin's
 * supported ranges whenever the pin changes. That rebuild only takes effect after GetProperties
 * has created the two combo fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Scope;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.Measurement
{
    public class CCurrentMeasureOnePin : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Upper bound of the sample-count field in the editor; the NbSamples setter does not
        /// enforce it.
        /// </summary>
        private const int MaxSamples = 8192;

        private readonly string[] _arborescence = { "Measurement", "Static Measurement", "Static Current Measure" };

        /// <summary>
        /// Maps display name to range value for the selected pin. InitializeRange clears and
        /// refills it, then hands it to the range combo.
        /// </summary>
        private readonly Dictionary<string, object> _currentValues = new Dictionary<string, object>();

        private ECurrentRange _currentRange = ECurrentRange.Range_1mA;

        private int _nbSamples = 8;
       
        private EPin _selectedPin;

        /// <summary>
        /// Created by GetProperties and kept so InitializeRange can replace their value lists
        /// later; they stay null until then.
        /// </summary>
        private ComboBoxPropertyField _pinProperty;
        private ComboBoxPropertyField _rangeProperty;

        [System.Xml.Serialization.XmlElement]
        public EPin SelectedPin
        {
            get
            {
                return _selectedPin;
            }
            set
            {
                if (_selectedPin != value)
                {
                    _selectedPin = value;
                    
                    // Changing the pin refreshes the range list, because each pin reports its own
                    // ranges. The stored _currentRange is left unchanged even if the new pin does
                    // not offer it.
                    InitializeRange();

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [System.Xml.Serialization.XmlElement]
        public int NbSamples
        {
            get
            {
                return _nbSamples;
            }
            set
            {
                // Each setter compares before storing, so assigning the same value raises no
                // description-changed event.
                if (_nbSamples != value)
                {
                    _nbSamples = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [System.Xml.Serialization.XmlElement]
        public ECurrentRange CurrentRange
        {
            get
            {
                return _currentRange;
            }
            set
            {
                if (_currentRange != value)
                {
                    _currentRange = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region IScriptCommand Members
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "Measurement".Trim() + ":Static Current Measure"; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // With 8 samples and the default Range_1mA, the text ends in "- 1 mA". "Pin" is
                // removed from the pin's enum name and "Range_" from the range name, a space is
                // put before mA or uA, and uA is shown as µA.
                return _nbSamples.ToString(CultureInfo.InvariantCulture) + " samples on Pin " +
                       _selectedPin.ToString().Replace("Pin", "") +
                       " - " +
                       _currentRange.ToString().Replace("Range_", "").Replace("mA", " mA").Replace("uA", " µA");
            }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> allProperties = new List<PropertyField>
                                                    {
                                                        new NumericUpDownField
                                                            ("NbSamples",
                                                             "Number of samples used to compute the current average",
                                                             PropertyHelper<CCurrentMeasureOnePin>.GetProperty(t => t.NbSamples),
                                                             FieldType.NumericUpDown, 0, MaxSamples, this)
                                                    };


            _pinProperty = new ComboBoxPropertyField
                ("Pin",
                 "Contact to be measured.",
                 PropertyHelper<CCurrentMeasureOnePin>.GetProperty(t => t.SelectedPin),
                 this);

            _rangeProperty = new ComboBoxPropertyField
                ("Range",
                 "Current range to be used.",
                 PropertyHelper<CCurrentMeasureOnePin>.GetProperty(t => t.CurrentRange),
                 this);

            // The combo fields must exist before this call, since InitializeRange returns early
            // while either one is null.
            InitializeRange();

            allProperties.Add(_pinProperty);
            allProperties.Add(_rangeProperty);

            return allProperties;
        }


        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var scope = coupler.GetScopeInterface(EScopeInterface.CurrentMeasure) as ILowFreqMeasureCurrent;
            return scope != null;
        }

        public override string ToolTipText
        {
            get { return "Current Measure (1 Measure)"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Performs an instant current measure on a contact (in nA).";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        private void InitializeRange()
        {
            // Before GetProperties has created the combo fields there is nothing to fill, so pin
            // changes made earlier only store the value.
            if (_pinProperty == null || _rangeProperty == null)
            {
                return;
            }

            Dictionary<string, object> pinValues = new Dictionary<string, object>();
            _currentValues.Clear();
 
            // The lists come from the plugin's static Coupler, not from the coupler passed at run
            // time. With no coupler, or no current-measure interface, both combos get empty lists.
            if (CScriptPlugin.Coupler != null)
            {
                ILowFreqMeasureCurrent currentMeasure = CScriptPlugin.Coupler.GetScopeInterface( EScopeInterface.CurrentMeasure ) as ILowFreqMeasureCurrent;

                if (null != currentMeasure)
                {
                    List<CMeasurePin> availablePins = currentMeasure.AvailablePins;
                    // The first reported pin is the fallback whose ranges are listed when
                    // SelectedPin is not among the available pins.
                    CMeasurePin selectedPin = availablePins[0];

                    foreach (CMeasurePin availablePin in availablePins)
                    {
                        // Keys are display names, and Dictionary.Add throws if two pins share the
                        // same display name.
                        pinValues.Add(EnumTypeConverter.GetDisplayName(availablePin.Pin), availablePin.Pin);

                        if (availablePin.Pin == SelectedPin)
                        {
                            selectedPin = availablePin;
                        }
                    }

                    if (selectedPin != null && selectedPin.Ranges != null)
                    {
                        // Only the keys of the pin's range collection are used; each becomes a
                        // combo entry under its display name.
                        foreach (ECurrentRange range in selectedPin.Ranges.Select(pinRange => pinRange.Key))
                        {
                            _currentValues.Add(EnumTypeConverter.GetDisplayName(range), range);
                        }
                    }
                }
            }

            _pinProperty.PossibleValues = pinValues;
            _rangeProperty.PossibleValues = _currentValues;

            // The defaults show the stored pin and range even when they are absent from the newly
            // built lists.
            _pinProperty.DefaultValue = EnumTypeConverter.GetDisplayName(SelectedPin);
            _rangeProperty.DefaultValue = EnumTypeConverter.GetDisplayName(CurrentRange);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // When the pin differs from the default, its setter calls InitializeRange, which
            // returns at once because the new instance has no combo fields yet.
            CCurrentMeasureOnePin cmd = new CCurrentMeasureOnePin
                                            {
                                                SelectedPin = _selectedPin,
                                                NbSamples = _nbSamples,
                                                CurrentRange = _currentRange,
                                            };
            return cmd;
        }
        
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            ILowFreqMeasureCurrent currentMeasure = (ILowFreqMeasureCurrent) coupler.GetScopeInterface(EScopeInterface.CurrentMeasure);
            
            int result = currentMeasure.GetCurrent(_selectedPin, _currentRange, _nbSamples);

            // The custom format groups digits with spaces, so 1234567 is printed as "1 234 567
            // nA".
            Result.AppendLine(string.Format("Current average measure: {0} nA", result.ToString("# ### ##0")));
        }


        #endregion 
    }
}
