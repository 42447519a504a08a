using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;

using MPSDK;
using MPSDK.Protocol.RQiBaseStation;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// Script command that writes the frequency, duty-cycle and phase-difference limits of the
    /// transmitter control loop. Each pair keeps its editor fields ordered so the minimum never
    /// exceeds the maximum.
    /// </summary>
    public class QiPidLevels : CAbstractCommand, IScriptCommand
    {
        #region members

        /// <summary>
        /// Maximum frequency value of the Qi specifications
        /// </summary>
        private const int MaxFreq = 205000;

        /// <summary>
        /// Minimum frequency value of the Qi specifications
        /// </summary>
        private const int MinFreq = 110000;

        /// <summary>
        /// Maxumim duty cycle value of the Qi specifications
        /// </summary>
        private const double MaxDutycycle = 50.0;

        /// <summary>
        /// Minimum Duty cycle value of the Qi specifications
        /// </summary>
        private const double MinDutycycle = 1.0;

        /// <summary>
        /// Maximum Phase Ratio value
        /// </summary>
        private const double MaxPhaseRatio = 180.0;

        /// <summary>
        /// Default value of phase ratio frequency
        /// </summary>
        private const int DefaultPhaseRatioFrequency = 160000;

        /// <summary>
        /// Minimum Phase Ratio value
        /// </summary>
        private const double MinPhaseRatio = 0;

        /// <summary>
        /// Command arborescence
        /// </summary>
        private readonly string[] _arborescence = new string[]
        {
            "Qi", "Power Transmitter Emulation", "Initial Parameters", "PID levels"
        };

        /// <summary>
        /// Selected frequency maximum value of the Proportional Integral Derivative algorithm output
        /// </summary>
        private int _frequencyMax = MaxFreq;

        /// <summary>
        /// Selected frequency minimum value of the Proportional Integral Derivative algorithm output
        /// </summary>
        private int _frequencyMin = MinFreq;

        /// <summary>
        /// Selected duty cycle maximum value for the Proportional Integral Derivative algorithm output
        /// </summary>
        private double _dutycycleMax = MaxDutycycle;

        /// <summary>
        /// Selected duty cycle minimum value for the Proportional Integral Derivative algorithm output
        /// </summary>
        private double _dutycycleMin = MinDutycycle;

        /// <summary>
        /// Selected phase ratio maximum value of the Proportional Integral Derivative algorithm output
        /// </summary>
        private double _phaseRatioMax = 135.0;

        /// <summary>
        /// Selected phase ratio minimum value of the Proportional Integral Derivative algorithm output
        /// </summary>
        private double _phaseRatioMin;

        /// <summary>
        /// Selected frequency value below which the transmitter will operate using frequency control
        /// </summary>
        private int _phaseRatioFrequency = DefaultPhaseRatioFrequency;

        /// <summary>
        /// Field references are kept so each setter can move the bounds of its paired field. They
        /// stay null until GetProperties runs, which is why every setter checks for null.
        /// </summary>
        NumericUpDownField _frequencyMinField;
        NumericUpDownField _frequencyMaxField;
        NumericUpDownField _phaseRatioFrequencyField;
        DoubleNumericUpDownField _dutycycleMinField;
        DoubleNumericUpDownField _dutycycleMaxField;
        DoubleNumericUpDownField _phaseRatioMinField;
        DoubleNumericUpDownField _phaseRatioMaxField;

        #endregion

        #region Script command members

        /// <summary>
        /// Maximum output frequency
        /// </summary>
        [XmlElement]
        public int FrequencyMax
        {
            get { return _frequencyMax; }
            set
            {
                if (_frequencyMax != value)
                {
                    _frequencyMax = value;
                    // A new maximum frequency becomes the upper bound of both the minimum
                    // frequency and the phase-difference frequency fields. For example, 180000
                    // stops either from being set above 180000.
                    if(_frequencyMinField != null) _frequencyMinField.MaxValue = value;
                    if (_phaseRatioFrequencyField != null) _phaseRatioFrequencyField.MaxValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Minimum output frequency
        /// </summary>
        [XmlElement]
        public int FrequencyMin
        {
            get { return _frequencyMin; }
            set
            {
                if (_frequencyMin != value)
                {
                    _frequencyMin = value;
                    // A new minimum frequency becomes the lower bound of both the maximum
                    // frequency and the phase-difference frequency fields.
                    if(_frequencyMaxField != null) _frequencyMaxField.MinValue = value;
                    if (_phaseRatioFrequencyField != null) _phaseRatioFrequencyField.MinValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Maximum duty cycle percentage
        /// </summary>
        [XmlElement]
        public double DutycycleMax
        {
            get { return _dutycycleMax; }
            set
            {
                if (_dutycycleMax != value)
                {
                    _dutycycleMax = value;
                    // The minimum duty cycle cannot be edited above the current maximum.
                    if(_dutycycleMinField != null) _dutycycleMinField.MaxValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Minimum duty cycle percentage
        /// </summary>
        [XmlElement]
        public double DutycycleMin
        {
            get { return _dutycycleMin; }
            set
            {
                if (_dutycycleMin != value)
                {
                    _dutycycleMin = value;
                    // The maximum duty cycle cannot be edited below the current minimum.
                    if(_dutycycleMaxField != null) _dutycycleMaxField.MinValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Maximum Phase Ratio in Degrees
        /// </summary>
        [XmlElement]
        public double PhaseRatioMax
        {
            get { return _phaseRatioMax; }
            set
            {
                if (_phaseRatioMax != value)
                {
                    _phaseRatioMax = value;
                    // The minimum phase difference cannot be edited above the current maximum.
                    if(_phaseRatioMinField != null) _phaseRatioMinField.MaxValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Minimum Phase Ratio in Degrees
        /// </summary>
        [XmlElement]
        public double PhaseRatioMin
        {
            get { return _phaseRatioMin; }
            set
            {
                if (_phaseRatioMin != value)
                {
                    _phaseRatioMin = value;
                    // The maximum phase difference cannot be edited below the current minimum.
                    if(_phaseRatioMaxField != null) _phaseRatioMaxField.MinValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Frequency at which the transmitter will operate using frequency control
        /// </summary>
        [XmlElement]
        public int PhaseRatioFrequency
        {
            get { return _phaseRatioFrequency; }
            set
            {
                if (_phaseRatioFrequency != value)
                {
                    // No other field depends on this value. Its own bounds follow FrequencyMin and
                    // FrequencyMax instead.
                    _phaseRatioFrequency = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets the default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:PID levels"; }
        }

        /// <summary>
        ///     Gets the input parameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // N0 with InvariantCulture groups thousands with commas and drops decimals, e.g.
                // the default 110000 prints "110,000".
                var retStr = _frequencyMin.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Hertz;
                retStr += " ≤ PID frequency ≤ ";
                retStr += _frequencyMax.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Hertz;

                retStr += "\n";

                // Duty cycle and phase use plain invariant formatting, so 50.0 prints "50" and
                // 12.25 prints "12.25".
                retStr += _dutycycleMin.ToString(CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage;
                retStr += " ≤ PID duty cycle ≤ ";
                retStr += _dutycycleMax.ToString(CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage;

                retStr += "\n";

                retStr += _phaseRatioMin.ToString(CultureInfo.InvariantCulture) + CMeasureUnitValues.Degree;
                retStr += " ≤ PID phase difference ≤ ";
                retStr += _phaseRatioMax.ToString(CultureInfo.InvariantCulture) + CMeasureUnitValues.Degree;
                // With the defaults the third line reads "0° ≤ PID phase difference ≤ 135° (when
                // frequency ≤ 160,000Hz)".
                retStr += " (when frequency ≤ ";
                retStr += _phaseRatioFrequency.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Hertz;
                retStr += ")\n";
                return retStr;
            }
        }

        /// <summary>
        ///     Gets the output parameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Gets dynamic parameters
        /// </summary>
        /// <returns>Related properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each field takes its fixed limit on one side and the current partner value on the
            // other. With the defaults, min frequency spans 110000 to 205000 and max frequency
            // spans 110000 to 205000.
            _frequencyMinField = new NumericUpDownField(
                    "Min. Frequency"
                    , "Minimum frequency for the Proportional Integral Derivative algorithm output"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.FrequencyMin)
                    , FieldType.NumericUpDown
                    , MinFreq
                    , _frequencyMax
                    ,this)
                {
                    Unit = CMeasureUnitValues.Hertz
                };
            _frequencyMaxField = new NumericUpDownField(
                    "Max. Frequency"
                    , "Maximum frequency for the Proportional Integral Derivative algorithm output"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.FrequencyMax)
                    , FieldType.NumericUpDown
                    , _frequencyMin
                    , MaxFreq
                    , this)
                {
                    Unit = CMeasureUnitValues.Hertz
                };

            // Duty cycle limits apply to the half bridge. With the defaults both fields span 1 to
            // 50 percent.
            _dutycycleMinField = new DoubleNumericUpDownField(
                    "Min. Duty Cycle"
                    , "Minimum duty cycle for the Proportional Integral Derivative algorithm output " + 
                      "when using the half bridge"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.DutycycleMin)
                    , FieldType.DoubleNumericUpDown
                    , MinDutycycle
                    , _dutycycleMax
                    , 2
                    , this)
                {
                    Unit = CMeasureUnitValues.Percentage
                };

            _dutycycleMaxField = new DoubleNumericUpDownField(
                    "Max. Duty Cycle"
                    , "Maximum duty cycle for the Proportional Integral Derivative algorithm output when using the half bridge"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.DutycycleMax)
                    , FieldType.DoubleNumericUpDown
                    , _dutycycleMin
                    , MaxDutycycle
                    , 2
                    , this)
                {
                    Unit = CMeasureUnitValues.Percentage
                };

            // Phase difference limits apply to the full bridge. With the defaults the minimum
            // spans 0 to 135 and the maximum spans 0 to 180 degrees.
            _phaseRatioMinField = new DoubleNumericUpDownField(
                    "Min. Phase Difference"
                    , "Minimum phase difference for the Proportional Integral Derivative algorithm output when using the full bridge"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.PhaseRatioMin)
                    , FieldType.DoubleNumericUpDown
                    , MinPhaseRatio
                    , _phaseRatioMax
                    , 2
                    , this)
                {
                    Unit = CMeasureUnitValues.Degree
                };

            _phaseRatioMaxField = new DoubleNumericUpDownField(
                    "Max. Phase Difference"
                    , "Maximum phase difference for the Proportional Integral Derivative algorithm output when using the full bridge"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.PhaseRatioMax)
                    , FieldType.DoubleNumericUpDown
                    , _phaseRatioMin
                    , MaxPhaseRatio
                    , 2
                    , this)
                {
                    Unit = CMeasureUnitValues.Degree
                };

            // The phase-difference frequency is confined between the current minimum and maximum
            // frequencies, and the frequency setters keep those bounds up to date afterwards.
            _phaseRatioFrequencyField = new NumericUpDownField(
                    "Phase Difference frequency"
                    , "Frequency below which the transmitter will operate using frequency control when using the full bridge"
                    , PropertyHelper<QiPidLevels>.GetProperty(t => t.PhaseRatioFrequency)
                    , FieldType.NumericUpDown
                    , _frequencyMin
                    , _frequencyMax
                    , this)
                {
                    Unit = CMeasureUnitValues.Hertz
                };

            var retList = new List<PropertyField>
            {
                _frequencyMinField,
                _frequencyMaxField,
                _dutycycleMinField,
                _dutycycleMaxField,
                _phaseRatioMinField,
                _phaseRatioMaxField,
                _phaseRatioFrequencyField
            };
            return retList;
        }

        /// <summary>
        /// Indicates whether the specified coupler is suitable for the current command
        /// </summary>
        /// <param name="coupler">Coupler to evaluate</param>
        /// <returns>True if coupler is suitable; otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var test = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            return test != null;
        }

        /// <summary>
        ///     Gets the tooltip text
        /// </summary>
        public override string ToolTipText
        {
            get { return "PID levels"; }
        }

        /// <summary>
        ///     Gets the description of this script command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Proportional Integral Derivative algorithm levels." + 
                    "\nThis command should be called before starting the charging loop." + 
                    "\nChanging the TPT will reset this parameter";
            }
        }

        /// <summary>
        ///     Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion


        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the QiPidLevels class
        /// </summary>
        public QiPidLevels()
        {
        }

        #endregion

        /// <summary>
        ///     deferred cloning
        /// </summary>
        /// <returns>Command Clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // On a fresh instance the field references are null, so the setters here only store
            // values and fire change events. Setting FrequencyMax before FrequencyMin is harmless.
            var retCmd = new QiPidLevels
            {                
                ExpectedReturnCode = ExpectedReturnCode,
                Name = this.Name,
                FrequencyMax = this._frequencyMax,
                FrequencyMin = this._frequencyMin,
                DutycycleMax = this._dutycycleMax,
                DutycycleMin = this._dutycycleMin,
                PhaseRatioMax = this._phaseRatioMax,
                PhaseRatioMin = this._phaseRatioMin,
                PhaseRatioFrequency = this._phaseRatioFrequency
            };
            return retCmd;
        }

        /// <summary>
        ///     Implements the command processing
        /// </summary>
        /// <param name="coupler">Coupler that will be used for the command processing</param>
        /// <param name="args">Argument(s) that will be used for the command processing</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // This assumes the coupler passed Exists, otherwise ifc is null.
            var ifc = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            // Frequencies are sent in hertz as they are, e.g. 160000 stays 160000.
            ifc.PidFrequencyMin = (uint)_frequencyMin;
            ifc.PidFrequencyMax = (uint)_frequencyMax;
            // Duty cycle and phase difference go out in hundredths: 50.0 percent becomes 5000 and
            // 135.0 degrees becomes 13500. Digits beyond two decimals are truncated by the cast.
            ifc.PidDutycycleMin = (uint)(_dutycycleMin * 100);
            ifc.PidDutycycleMax = (uint)(_dutycycleMax * 100);
            ifc.PidPhaseRatioMin = (uint)(_phaseRatioMin * 100);
            ifc.PidPhaseRatioMax = (uint)(_phaseRatioMax * 100);
            ifc.PidPhaseRatioFreq = (uint)_phaseRatioFrequency;          
        }
    }
}
