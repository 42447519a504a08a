/*
 * Configures a Qi base station's allowances for the negotiation phase: ranges for guaranteed
 * power, maximum power, FSK polarity and depth, and received-power header, plus an optional forced
 * packet count. The values live in XML-serialized properties. GetProperties builds editor fields
 * bound to those properties, and each min or max setter then updates its partner field's bound so
 * the editor keeps min no greater than max. Fields exist only after GetProperties has run, which
 * is why every setter null-checks them. ExecuteNative writes the stored values to the station's
 * protocol interface, and Exists reports whether a coupler offers that interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiNegoScenario : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// Returned as is by Arborescence, so every caller receives this same array instance.
        /// </summary>
        private readonly string[] _arborescence = new[]
                                                      {
                                                          "Qi",
                                                          "Power Transmitter Emulation",
                                                          "Initial Configuration",
                                                          "Negotiation Scenario"
                                                      };
        /// <summary>
        /// Supplies the display text for each EQiRpHeader value in InitializeRange; those texts
        /// become the combo-box keys.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter
            = new EnumTypeConverter(typeof(EQiRpHeader));
        /// <summary>
        /// Power defaults span 0 to 15000, shown in milliwatts by the editor fields built in
        /// GetProperties.
        /// </summary>
        private int _minGuaranteedPower = 0;
        private int _maxGuaranteedPower = 15000;
        private int _minMaximumPower = 0;
        private int _maxMaximumPower = 15000;
        /// <summary>
        /// Polarity and depth become the high and low bytes of one 16-bit word in ExecuteNative.
        /// </summary>
        private int _minFskPolarity = 0;
        private int _maxFskPolarity = 1;
        private int _minFskDepth = 0;
        private int _maxFskDepth = 3;
        private EQiRpHeader _minRpHeader = EQiRpHeader.Packet8Bits;
        private EQiRpHeader _maxRpHeader = EQiRpHeader.Packet24Bits;
        /// <summary>
        /// While false, ExecuteNative ignores _count and sends 255 instead.
        /// </summary>
        private bool _forceCount = false;
        private byte _count = 0;
        /// <summary>
        /// Editor fields stay null until GetProperties runs, and each call to GetProperties
        /// replaces them; setters update them only when present.
        /// </summary>
        private NumericUpDownField _minGuaranteedPowerField;
        private NumericUpDownField _maxGuaranteedPowerField;
        private NumericUpDownField _minMaximumPowerField;
        private NumericUpDownField _maxMaximumPowerField;
        private NumericUpDownField _minFskPolarityField;
        private NumericUpDownField _maxFskPolarityField;
        private NumericUpDownField _minFskDepthField;
        private NumericUpDownField _maxFskDepthField;
        private ComboBoxPropertyField _minRpHeaderField;
        private ComboBoxPropertyField _maxRpHeaderField;
        private ByteNumericUpDownField _countField;

        #endregion

        #region Properties

        /// <summary>
        /// Raising the minimum lifts the lower bound of the max field, so the editor cannot offer a
        /// max below it. The setter does not compare the value with MaxGuaranteedPower itself, so
        /// values set from XML or code are not clamped. Notification fires only when the value
        /// really changes.
        /// </summary>
        [XmlElement]
        public int MinGuaranteedPower
        {
            get { return _minGuaranteedPower; }
            set
            {
                if(_minGuaranteedPower != value)
                {
                    _minGuaranteedPower = value;
                    if(_maxGuaranteedPowerField != null)
                    {
                        _maxGuaranteedPowerField.MinValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mirror of MinGuaranteedPower: the new maximum becomes the upper bound of the min field.
        /// </summary>
        [XmlElement]
        public int MaxGuaranteedPower
        {
            get { return _maxGuaranteedPower; }
            set
            {
                if(_maxGuaranteedPower != value)
                {
                    _maxGuaranteedPower = value;
                    if(_minGuaranteedPowerField != null)
                    {
                        _minGuaranteedPowerField.MaxValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same pairing as the guaranteed-power pair, applied to the maximum-power range.
        /// </summary>
        [XmlElement]
        public int MinMaximumPower
        {
            get { return _minMaximumPower; }
            set
            {
                if(_minMaximumPower != value)
                {
                    _minMaximumPower = value;
                    if(_maxMaximumPowerField != null)
                    {
                        _maxMaximumPowerField.MinValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Caps the min field of the maximum-power pair at this value.
        /// </summary>
        [XmlElement]
        public int MaxMaximumPower
        {
            get { return _maxMaximumPower; }
            set
            {
                if(_maxMaximumPower != value)
                {
                    _maxMaximumPower = value;
                    if(_minMaximumPowerField != null)
                    {
                        _minMaximumPowerField.MaxValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Polarity pair follows the same pattern: this value becomes the max field's lower bound.
        /// </summary>
        [XmlElement]
        public int MinFskPolarity
        {
            get { return _minFskPolarity; }
            set
            {
                if(_minFskPolarity != value)
                {
                    _minFskPolarity = value;
                    if(_maxFskPolarityField != null)
                    {
                        _maxFskPolarityField.MinValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Becomes the upper bound of the min polarity field.
        /// </summary>
        [XmlElement]
        public int MaxFskPolarity
        {
            get { return _maxFskPolarity; }
            set
            {
                if(_maxFskPolarity != value)
                {
                    _maxFskPolarity = value;
                    if(_minFskPolarityField != null)
                    {
                        _minFskPolarityField.MaxValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Depth pair follows the same pattern: this value becomes the max depth field's lower
        /// bound.
        /// </summary>
        [XmlElement]
        public int MinFskDepth
        {
            get { return _minFskDepth; }
            set
            {
                if(_minFskDepth != value)
                {
                    _minFskDepth = value;
                    if(_maxFskDepthField != null)
                    {
                        _maxFskDepthField.MinValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Becomes the upper bound of the min depth field.
        /// </summary>
        [XmlElement]
        public int MaxFskDepth
        {
            get { return _maxFskDepth; }
            set
            {
                if(_maxFskDepth != value)
                {
                    _maxFskDepth = value;
                    if(_minFskDepthField != null)
                    {
                        _minFskDepthField.MaxValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The header pair is edited as lists of enum entries, not numeric bounds, so both lists
        /// are rebuilt instead of one bound being moved.
        /// </summary>
        [XmlElement]
        public EQiRpHeader MinRpHeader
        {
            get
            {
                return _minRpHeader;
            }
            set
            {
                if(_minRpHeader != value)
                {
                    _minRpHeader = value;
                    InitializeRange();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Rebuilds both lists so the min list keeps only entries up to this value.
        /// </summary>
        [XmlElement]
        public EQiRpHeader MaxRpHeader
        {
            get
            {
                return _maxRpHeader;
            }
            set
            {
                if(_maxRpHeader != value)
                {
                    _maxRpHeader = value;
                    InitializeRange();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Enables or disables the Count field to match, so Count is editable only while forcing is
        /// on.
        /// </summary>
        [XmlElement]
        public bool ForceCount
        {
            get { return _forceCount; }
            set
            {
                if(_forceCount != value)
                {
                    _forceCount = value;
                    if(_countField != null)
                    {
                        _countField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Has no partner bound; the editor limits it to 0 through 127.
        /// </summary>
        [XmlElement]
        public byte Count
        {
            get { return _count; }
            set
            {
                if(_count != value)
                {
                    _count = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi Power Transmitter Emulation:Negotiation Scenario"; }
        }

        /// <summary>
        /// The command takes no input parameter and produces no output parameter, so both report an
        /// empty string.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing until GetProperties has created both combo fields. The min list gets every
        /// header not above the current max, and the max list every header not below the current
        /// min. Comparison uses the underlying uint values, so with min Packet16Bits (0x21) and max
        /// Packet24Bits (0x31), the min list holds all three entries and the max list holds only 16
        /// and 24 bits.
        /// </summary>
        private void InitializeRange()
        {
            if (_minRpHeaderField == null || _maxRpHeaderField == null)
            {
                return;
            }

            var minFields = new Dictionary<string, object>();
            var maxFields = new Dictionary<string, object>();

            // Without a coupler or an RQiBaseStation interface, both fields receive empty
            // dictionaries, leaving nothing to choose.
            if (CScriptPlugin.Coupler != null)
            {
                IRQiBaseStation station =
                    CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;

                if (station != null)
                {
                    foreach (EQiRpHeader enumValue in Enum.GetValues(typeof(EQiRpHeader)))
                    {
                        string text = _enumTypeConverter.ConvertToString(enumValue);
                        // Entries with no display text are left out. Dictionary.Add throws
                        // ArgumentException if two values share the same text.
                        if (!string.IsNullOrEmpty(text))
                        {
                            if (enumValue <= _maxRpHeader)
                            {
                                minFields.Add(text, enumValue);
                            }
                            if (enumValue >= _minRpHeader)
                            {
                                maxFields.Add(text, enumValue);
                            }
                        }
                    }
                }
            }

            _minRpHeaderField.PossibleValues = minFields;
            _maxRpHeaderField.PossibleValues = maxFields;
        }
        #endregion

        #region Overrides of CAbstractCommand

        /// <summary>
        /// Builds a new set of fields on each call, seeding each paired bound from the current
        /// values. Min fields have a fixed lower bound of 0. Max power fields have no real upper
        /// limit (int.MaxValue), and max FSK fields stop at 255, so each FSK value fits in the byte
        /// it occupies when packed.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            _minGuaranteedPowerField = new NumericUpDownField(
                "Min. Guaranteed Power",
                "Minimum negotiated Guaranteed power",
                PropertyHelper<QiNegoScenario>.GetProperty(t => t.MinGuaranteedPower),
                FieldType.NumericUpDown,
                0,
                _maxGuaranteedPower,
                this)
            {
                Unit = CMeasureUnitValues.MilliWatt
            };

            _maxGuaranteedPowerField = new NumericUpDownField(
                "Max. Guaranteed Power",
                "Maximum negotiated Guaranteed power",
                PropertyHelper<QiNegoScenario>.GetProperty(t => t.MaxGuaranteedPower),
                FieldType.NumericUpDown,
                _minGuaranteedPower,
                int.MaxValue,
                this)
            {
                Unit = CMeasureUnitValues.MilliWatt
            };

            _minMaximumPowerField = new NumericUpDownField(
                "Min. Maximum Power",
                "Minimum negotiated Maximum power",
                PropertyHelper<QiNegoScenario>.GetProperty(t => t.MinMaximumPower),
                FieldType.NumericUpDown,
                0,
                _maxMaximumPower,
                this)
            {
                Unit = CMeasureUnitValues.MilliWatt
            };

            _maxMaximumPowerField = new NumericUpDownField(
                "Max. Maximum Power",
                "Maximum negotiated Maximum power",
                PropertyHelper<QiNegoScenario>.GetProperty(t => t.MaxMaximumPower),
                FieldType.NumericUpDown,
                _minMaximumPower,
                int.MaxValue,
                this)
            {
                Unit = CMeasureUnitValues.MilliWatt
            };
            _minFskPolarityField = new NumericUpDownField("Min. FSK Polarity", 
                                        "Minimum negotiated FSK Polarity",
                                        PropertyHelper<QiNegoScenario>.GetProperty(t => t.MinFskPolarity),
                                        FieldType.NumericUpDown,
                                        0,
                                        _maxFskPolarity,
                                        this);
            _maxFskPolarityField = new NumericUpDownField("Max. FSK Polarity",
                            "Maximum negotiated FSK Polarity",
                            PropertyHelper<QiNegoScenario>.GetProperty(t => t.MaxFskPolarity),
                            FieldType.NumericUpDown,
                            _minFskPolarity,
                            255,
                            this);
            _minFskDepthField = new NumericUpDownField("Min. FSK Depth",
                            "Minimum negotiated FSK Depth",
                            PropertyHelper<QiNegoScenario>.GetProperty(t => t.MinFskDepth),
                            FieldType.NumericUpDown,
                            0,
                            _maxFskDepth,
                            this);
            _maxFskDepthField = new NumericUpDownField("Max. FSK Depth",
                            "Maximum negotiated FSK Depth",
                            PropertyHelper<QiNegoScenario>.GetProperty(t => t.MaxFskDepth),
                            FieldType.NumericUpDown,
                            _minFskDepth,
                            255,
                            this);

            _minRpHeaderField = new ComboBoxPropertyField(
                        "Min. RP Header",
                        "Minimum Received Power header",
                        PropertyHelper<QiNegoScenario>.GetProperty(t => t.MinRpHeader),
                        this);

            _maxRpHeaderField = new ComboBoxPropertyField(
                        "Max. RP Header",
                        "Maximum Received Power header",
                        PropertyHelper<QiNegoScenario>.GetProperty(t => t.MaxRpHeader),
                        this);
            // Must follow the creation of both combo fields; any earlier, InitializeRange returns
            // before filling either list.
            InitializeRange();

            var forceCountField = new CheckBoxPropertyField(
                                    "Force Count field",
                                    string.Empty,
                                    PropertyHelper<QiNegoScenario>.GetProperty(t => t.ForceCount),
                                    this,
                                    this);

            // Starts enabled only when ForceCount is already set; afterwards the ForceCount setter
            // keeps it in step.
            _countField = new ByteNumericUpDownField(
                        "Count",
                        "Force expected Negotiation Packet Count field",
                        PropertyHelper<QiNegoScenario>.GetProperty(t => t.Count),
                        FieldType.ByteNumericUpDown,
                        byte.MinValue,
                        127,
                        this) {Enable = _forceCount};

            return new List<PropertyField>
                {
                    _minGuaranteedPowerField,
                    _maxGuaranteedPowerField,
                    _minMaximumPowerField,
                    _maxMaximumPowerField,
                    _minFskPolarityField,
                    _maxFskPolarityField,
                    _minFskDepthField,
                    _maxFskDepthField,
                    _minRpHeaderField,
                    _maxRpHeaderField,
                    forceCountField,
                    _countField
                };
        }

        /// <summary>
        /// Returns false for a null coupler, or for one whose RQiBaseStation interface is missing
        /// or of another type.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            IRQiBaseStation station =
                coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;

            return station != null;
        }
        #endregion

        #region Overrides of CAbstractCommand

        public override string ToolTipText
        {
            get { return "Set Power Charging scenario during Negotiation Phase"; }
        }

        public override string DescriptionText
        {
            get { return "Set allowances during Negotiation Phase.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone the command
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies go through the public setters. On the new instance the editor fields are
            // still null, so no bounds are touched, and the header setters' call to
            // InitializeRange returns at once.
            var cloned = new QiNegoScenario()
                         {
                             ExpectedReturnCode = ExpectedReturnCode,
                             Name = Name,
                             MaxGuaranteedPower = _maxGuaranteedPower,
                             MinGuaranteedPower = _minGuaranteedPower,
                             MaxMaximumPower = _maxMaximumPower,
                             MinMaximumPower = _minMaximumPower,
                             MaxFskDepth = _maxFskDepth,
                             MinFskDepth = _minFskDepth,
                             MaxFskPolarity = _maxFskPolarity,
                             MinFskPolarity = _minFskPolarity,
                             MaxRpHeader = _maxRpHeader,
                             MinRpHeader = _minRpHeader,
                             ForceCount = _forceCount,
                             Count = _count
                         };
            return cloned;
        }
        /// <summary>
        /// Looks up the station with a direct cast, so a coupler without a matching interface makes
        /// this throw; Exists is the check that reports whether the interface is there.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var station = (IRQiBaseStation) coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);

            // Power values are written as unsigned 32-bit integers, the max of each pair before
            // its min.
            station.NegoGuaranteedPowerMax = (uint) _maxGuaranteedPower;
            station.NegoGuaranteedPowerMin = (uint) _minGuaranteedPower;
            station.NegoMaximumPowerMax = (uint) _maxMaximumPower;
            station.NegoMaximumPowerMin = (uint) _minMaximumPower;

            // Polarity fills the high byte and depth the low byte: polarity 1 and depth 3 give (1
            // << 8) + 3 = 0x0103 = 259, while the min defaults 0 and 0 give 0.
            var packed = (ushort)((_maxFskPolarity << 8) + _maxFskDepth);

            station.NegoFskMax = (ushort) packed;

            packed = (ushort)((_minFskPolarity << 8) + _minFskDepth);
            station.NegoFskMin = (ushort) packed;

            // Every declared header value (0x04, 0x21, 0x31) fits in the byte the station expects.
            station.NegoRpHeaderMax = (byte) _maxRpHeader;
            station.NegoRpHeaderMin = (byte) _minRpHeader;

            // 255 stands for "not forced". The editor caps Count at 127, so a count entered there
            // never collides with it.
            if (_forceCount)
            {
                station.NegoForceExpectedCountField = _count;
            }
            else
            {
                station.NegoForceExpectedCountField = 255;
            }
        }
        #endregion

        /// <summary>
        /// Each member's numeric value is what ExecuteNative sends to the station as a byte, and
        /// its EnumDisplayName text is what the combo boxes show.
        /// </summary>
        [TypeConverter(typeof(EnumTypeConverter))]
        public enum EQiRpHeader : uint
        {
            [EnumDisplayName("8 bits")]
            Packet8Bits = 0x04,
            [EnumDisplayName("16 bits")]
            Packet16Bits = 0x21,
            [EnumDisplayName("24 bits")]
            Packet24Bits = 0x31,
        }
    }
}
