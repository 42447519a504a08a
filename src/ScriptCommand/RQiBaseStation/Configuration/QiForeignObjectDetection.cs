/*
 * Collects foreign object detection calibration settings: a method, a timeout in milliseconds and
 * two byte limits. When the command runs, it writes them onto the power transmitter protocol's FOD
 * properties. InitializeRange fills the method combo box from the enum, but only when the plugin's
 * current coupler offers an IRQiBaseStation; with no such coupler the field has no choices.
 * GetProperties must create that field before calling InitializeRange, because InitializeRange
 * returns early while the field is null. InParameter renders the settings as a two-line summary.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using System.Globalization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiForeignObjectDetection : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence =
        {
            "Qi","Power Transmitter Emulation","Initial Configuration", "Foreign Object Detection"
        };
        /// <summary>
        /// Provides the display text both for the combo box entries and for the method name in
        /// InParameter.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiFodCalibrationMethod));
        /// <summary>
        /// The method starts at the enum's zero value. The other defaults are a 10000 ms timeout, a
        /// control error maximum of 100 and no Received Power packets NAKed.
        /// </summary>
        private EQiFodCalibrationMethod _calibMethod;
        private int _calibTimeout = 10000;
        private byte _calibCtrlErrorMax = 100;
        private byte _calibNakRpNumber = 0;
        /// <summary>
        /// Stored so that InitializeRange can set its PossibleValues; it is null until
        /// GetProperties runs.
        /// </summary>
        private ComboBoxPropertyField _calibMethodField;

        [XmlElement]
        public EQiFodCalibrationMethod CalibrationMethod
        {
            get { return _calibMethod; }
            set
            {
                if (_calibMethod != value)
                {
                    _calibMethod = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Int32 CalibrationTimeout
        {
            get { return _calibTimeout; }
            set
            {
                if (_calibTimeout != value)
                {
                    _calibTimeout = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte CalibrationCtrlErrorMax
        {
            get { return _calibCtrlErrorMax; }
            set
            {
                if (_calibCtrlErrorMax != value)
                {
                    _calibCtrlErrorMax = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte CalibrationNakRpNumber
        {
            get { return _calibNakRpNumber; }
            set
            {
                if (_calibNakRpNumber != value)
                {
                    _calibNakRpNumber = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:" + "Foreign Object Detection"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // With a 10000 ms timeout the first line reads "<method text> during 10,000"
                // followed by the millisecond unit, because N0 with the invariant culture groups
                // thousands with commas. The second line with the defaults is "Max 100 Ctrl Error
                // - 0 RP pck NACKed".
                var lParameter = _enumTypeConverter.ConvertToString(_calibMethod) + " during " + _calibTimeout.ToString("N0", CultureInfo.InvariantCulture) + Resources.Collections.CMeasureUnitValues.Millisecond;
                lParameter += "\n" + "Max " + _calibCtrlErrorMax + " Ctrl Error - " + _calibNakRpNumber + " RP pck NACKed";
                return lParameter;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        private void InitializeRange()
        {
            if (_calibMethodField == null)
            {
                return;
            }
            // Starts empty, so the field's choices are cleared whenever no suitable coupler is
            // present.
            var lValueMapping = new Dictionary<String, Object>();
            // Reads the static CScriptPlugin.Coupler rather than a passed-in coupler, so the list
            // reflects whichever coupler is current when the properties are built.
            if (CScriptPlugin.Coupler != null)
            {
                var lProtocol = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter) as IRQiBaseStation;
                if (lProtocol != null)
                {
                    foreach (EQiFodCalibrationMethod lValue in Enum.GetValues(typeof(EQiFodCalibrationMethod)))
                    {
                        String lStr = _enumTypeConverter.ConvertToString(lValue);
                        // Enum values whose display text is null or empty are left out of the
                        // list. Two values with identical text would make Dictionary.Add throw.
                        if (!String.IsNullOrEmpty(lStr))
                        {
                            lValueMapping.Add(lStr, lValue);
                        }
                    }
                }
            }
            _calibMethodField.PossibleValues = lValueMapping;
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            _calibMethodField = new ComboBoxPropertyField("RP calibration",
                                                          "Received Power calibration method",
                                                          PropertyHelper<QiForeignObjectDetection>.GetProperty(
                                                              t => t.CalibrationMethod), this);
            InitializeRange();
            // The editor bounds the timeout to 0..Int32.MaxValue, and every value in that range
            // converts unchanged under the UInt32 cast in ExecuteNative.
            var lCalibTimeout = new NumericUpDownField("Calibration timeout",
                                                       "Maximum time for the PRX to complete calibration",
                                                       PropertyHelper<QiForeignObjectDetection>.GetProperty(
                                                           t => t.CalibrationTimeout), FieldType.NumericUpDown,
                                                           0, Int32.MaxValue, this) { Unit = Resources.Collections.CMeasureUnitValues.Millisecond };
            // Both byte fields span the full 0..255 range of their Byte properties.
            var lCtrlErrorMax = new ByteNumericUpDownField("Max. Ctrl Error during Calibration",
                                                           "Maximum absolute value of the preceding Control Error packet to allow received power with calibration mode indication",
                                                       PropertyHelper<QiForeignObjectDetection>.GetProperty(
                                                           t => t.CalibrationCtrlErrorMax), FieldType.ByteNumericUpDown,
                                                           Byte.MinValue, Byte.MaxValue, this);
            var lNakRpNumber = new ByteNumericUpDownField("Received Power pck NAK number",
                                                          "Number of Received Power packets to NAK in each calibration phase before sending the right value",
                                                       PropertyHelper<QiForeignObjectDetection>.GetProperty(
                                                           t => t.CalibrationNakRpNumber), FieldType.ByteNumericUpDown,
                                                           Byte.MinValue, Byte.MaxValue, this);
            return new List<PropertyField>
                       {
                           _calibMethodField,
                           lCalibTimeout,
                           lCtrlErrorMax,
                           lNakRpNumber
                       };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRQiBaseStation lProtocol = coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter) as IRQiBaseStation;
            return !ReferenceEquals(lProtocol, null);
        }

        public override string ToolTipText
        {
            get { return "Foreign Object Detection"; }
        }

        public override string DescriptionText
        {
            get { return "Foreign Object Detection.\n" +
                "This command should be called before starting the charging loop"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Values are copied through the setters. The combo box field is not copied; it is
            // built again when the clone's GetProperties runs.
            var lCommand = new QiForeignObjectDetection
                               {
                                   ExpectedReturnCode = this.ExpectedReturnCode,
                                   Name = this.Name,
                                   CalibrationMethod = this._calibMethod,
                                   CalibrationTimeout = this._calibTimeout,
                                   CalibrationCtrlErrorMax = this._calibCtrlErrorMax,
                                   CalibrationNakRpNumber = this._calibNakRpNumber,
                               };
            return lCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var lProtocol = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter);
            lProtocol.FodCalibrationMethod = _calibMethod;
            // The timeout is converted to UInt32 for the protocol, e.g. 10000 becomes 10000u.
            lProtocol.FodCalibrationTimeout = (UInt32)_calibTimeout;
            lProtocol.FodCalibrationControlErrorMax = _calibCtrlErrorMax;
            lProtocol.FodCalibrationNakRp = _calibNakRpNumber;
        }
    }
}
