/*
 * Holds the conditions under which the Qi power transmitter emulation stops its charging loop,
 * lets the user edit them through generated property fields, and sends them to the device. Each
 * setting is an XML-serialized property whose setter raises OnUserInterfaceDescriptionChanged only
 * when the value really changes. The Enabled setters also switch the matching editor field on or
 * off once GetProperties has created it. GetProperties builds the editor fields, keeps references
 * to the ones whose state depends on a checkbox, and fills the exit-phase choices through
 * InitializeRange. ExecuteNative packs the flags and two counters into one 32-bit EndScenario
 * word, then sets the charging time and exit-phase behaviour on the coupler's IRQiBaseStation
 * interface.
 */
using LanraRa.ScriptCommand.PropertyParameters;
using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using System.Collections.Generic;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand;
using LanraRa.BusinessObjects;
using MPModel.Tools.Enums;
using MPSDK.Protocol.RQiBaseStation;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    /// <summary>
    /// CloneWithSameArgs copies this class field by field. A new setting has to be added there, in
    /// GetProperties and in ExecuteNative before it takes effect from editing through to the
    /// device.
    /// </summary>
    public class QiStopCondition : CAbstractCommand
    {
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Stop Charging Conditions" };
        /// <summary>
        /// Seconds of power transfer. It starts at 1, the lowest value the editor field allows, and
        /// is sent as 0 whenever ChargingTimeEnabled is false.
        /// </summary>
        private int _chargingTime = 1;
        private bool _chargingTimeEnabled;
        private bool _powerPhaseExitEnabled;
        private EQiPowerTransferPhase _powerPhaseExit;
        /// <summary>
        /// Turns EQiPowerTransferPhase values into display text for the exit-phase combo box.
        /// Values that convert to null or empty text are left out of the list.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiPowerTransferPhase));
        /// <summary>
        /// Extra wait after the selected phase exits, in microseconds going by the editor unit. It
        /// is sent only when the exit phase is enabled.
        /// </summary>
        private int _delay;

        /// <summary>
        /// The editor fields stay null until GetProperties runs, so every setter that touches them
        /// checks for null first. Each call to GetProperties replaces them with new instances.
        /// </summary>
        private ComboBoxPropertyField _powerPhaseExitField;

        private NumericUpDownField _chargingTimeField;
        private NumericUpDownField _delayField;

        /// <summary>
        /// The Selection Phase entry limit is on by default with a value of 10, so a new command
        /// already places 10 in bits 16 to 23 of EndScenario.
        /// </summary>
        private bool _maxTryEnabled = true;
        private byte _maxTry = 10;

        /// <summary>
        /// Each of these flags maps to one fixed bit in the low part of the EndScenario word that
        /// ExecuteNative builds.
        /// </summary>
        private bool _ctrlError;
        private bool _noNego;
        private bool _rcvProprietaryPacket;
        private bool _rcvReservedPacket;

        private bool _ifNoFodRequest;
        private bool _fodCalibPhaseErr;
        private bool _fodCalibTimeout;
        private bool _fodCalibNak;
        private bool _ifNoFodCalib;
        private bool _badCount;
        private bool _fodOnRp;

        /// <summary>
        /// Control Error in Negotiation phase
        /// </summary>
        [XmlElement]
        public bool CtrlError
        {
            get { return _ctrlError; }
            set
            {
                if (_ctrlError != value)
                {
                    _ctrlError = value;
                    // Only a real change raises the notification, so assigning the same value
                    // again is silent. Every setter in this class follows this pattern.
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// No Negotiation phase
        /// </summary>
        [XmlElement]
        public bool NoNego
        {
            get { return _noNego; }
            set
            {
                if (_noNego != value)
                {
                    _noNego = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Proprietary packet received
        /// </summary>
        [XmlElement]
        public bool RcvProprietaryPacket
        {
            get { return _rcvProprietaryPacket; }
            set
            {
                if (_rcvProprietaryPacket != value)
                {
                    _rcvProprietaryPacket = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Reserved packet received
        /// </summary>
        [XmlElement]
        public bool RcvReservedPacket
        {
            get { return _rcvReservedPacket; }
            set
            {
                if (_rcvReservedPacket != value)
                {
                    _rcvReservedPacket = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Off by default. While it is false, the EnterPowerPhaseMax byte is left out of
        /// EndScenario.
        /// </summary>
        private bool _enterPowerPhaseMaxEnabled;
        /// <summary>
        /// Entered in power transfer phase too many times 
        /// </summary>
        [XmlElement]
        public bool EnterPowerPhaseMaxEnabled
        {
            get { return _enterPowerPhaseMaxEnabled; }
            set
            {
                if (_enterPowerPhaseMaxEnabled != value)
                {
                    _enterPowerPhaseMaxEnabled = value;
                    // The editor field exists only after GetProperties has run. Before that, the
                    // setter updates only the value and raises the notification.
                    if (_enterPowerPhaseMaxField != null)
                    {
                        _enterPowerPhaseMaxField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts at 0, although the editor offers only 1 to 255. When enabled, it fills bits 24 to
        /// 31 of EndScenario.
        /// </summary>
        private byte _enterPowerPhaseMax;
        /// <summary>
        /// Entered in power transfer phase too many times 
        /// </summary>
        [XmlElement]
        public byte EnterPowerPhaseMax
        {
            get { return _enterPowerPhaseMax; }
            set
            {
                if (_enterPowerPhaseMax != value)
                {
                    _enterPowerPhaseMax = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Both counters are bytes, so each fits its 8-bit slot in EndScenario without spilling
        /// into the next one.
        /// </summary>
        private ByteNumericUpDownField _maxTryField;
        private ByteNumericUpDownField _enterPowerPhaseMaxField;

        [XmlElement]
        public bool MaxTryEnabled
        {
            get { return _maxTryEnabled; }
            set
            {
                if (_maxTryEnabled != value)
                {
                    _maxTryEnabled = value;
                    if (_maxTryField != null)
                    {
                        _maxTryField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte MaxTry
        {
            get { return _maxTry; }
            set
            {
                if (_maxTry != value)
                {
                    _maxTry = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        [XmlElement]
        public bool ChargingTimeEnabled
        {
            get { return _chargingTimeEnabled; }
            set
            {
                if (_chargingTimeEnabled != value)
                {
                    _chargingTimeEnabled = value;
                    if (_chargingTimeField != null)
                    {
                        _chargingTimeField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int ChargingTime
        {
            get { return _chargingTime; }
            set
            {
                if (_chargingTime != value)
                {
                    _chargingTime = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// One checkbox controls both the phase choice and the delay field, because the delay
        /// applies only after the selected phase exits.
        /// </summary>
        [XmlElement]
        public bool PowerPhaseExitEnabled
        {
            get { return _powerPhaseExitEnabled; }
            set
            {
                if (_powerPhaseExitEnabled != value)
                {
                    _powerPhaseExitEnabled = value;
                    if (_powerPhaseExitField != null)
                    {
                        _powerPhaseExitField.Enable = value;
                    }
                    if (_delayField != null)
                    {
                        _delayField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EQiPowerTransferPhase PowerPhaseExit
        {
            get { return _powerPhaseExit; }
            set
            {
                if (_powerPhaseExit != value)
                {
                    _powerPhaseExit = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Delay
        {
            get { return _delay; }
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// No FOD request in Negotiation
        /// </summary>
        [XmlElement]
        public bool IfNoFodRequest
        {
            get { return _ifNoFodRequest; }
            set
            {
                if (_ifNoFodRequest != value)
                {
                    _ifNoFodRequest = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FOD Calibration phase error
        /// </summary>
        [XmlElement]
        public bool FodCalibPhaseErr
        {
            get { return _fodCalibPhaseErr; }
            set
            {
                if (_fodCalibPhaseErr != value)
                {
                    _fodCalibPhaseErr = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FOD Calibration timeout
        /// </summary>
        [XmlElement]
        public bool FodCalibTimeout
        {
            get { return _fodCalibTimeout; }
            set
            {
                if (_fodCalibTimeout != value)
                {
                    _fodCalibTimeout = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// NACK during FOD calibration
        /// </summary>
        [XmlElement]
        public bool FodCalibNak
        {
            get { return _fodCalibNak; }
            set
            {
                if (_fodCalibNak != value)
                {
                    _fodCalibNak = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FOD Calibration phase not entered
        /// </summary>
        [XmlElement]
        public bool IfNoFodCalib
        {
            get { return _ifNoFodCalib; }
            set
            {
                if (_ifNoFodCalib != value)
                {
                    _ifNoFodCalib = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// End Negotiation bad count 
        /// </summary>
        [XmlElement]
        public bool BadCount
        {
            get { return _badCount; }
            set
            {
                if (_badCount != value)
                {
                    _badCount = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// FOD detected on Received Power packet
        /// </summary>
        [XmlElement]
        public bool FodOnRp
        {
            get { return _fodOnRp; }
            set
            {
                if (_fodOnRp != value)
                {
                    _fodOnRp = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Stop Charging Conditions"; }
        }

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

        /// <summary>
        /// Fills the exit-phase combo box with the display names of the EQiPowerTransferPhase
        /// values, but only when CScriptPlugin.Coupler exposes IRQiBaseStation; otherwise the box
        /// gets an empty list. It reads the plugin's current coupler rather than one passed in, so
        /// the list reflects whichever coupler is current when GetProperties runs.
        /// </summary>
        private void InitializeRange()
        {
            // This runs from GetProperties after the field is built; while the field is null there
            // is nothing to fill.
            if (_powerPhaseExitField == null)
            {
                return;
            }

            var values = new Dictionary<string, object>();

            if (CScriptPlugin.Coupler != null)
            {
                IRQiBaseStation protocol = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
                if (protocol != null)
                {
                    foreach (EQiPowerTransferPhase value in Enum.GetValues(typeof(EQiPowerTransferPhase)))
                    {
                        string s = _enumTypeConverter.ConvertToString(value);
                        if (!string.IsNullOrEmpty(s))
                        {
                            // Dictionary.Add throws if two enum values convert to the same text.
                            values.Add(s, value);
                        }
                    }
                }
            }

            // The list is assigned even when empty, which replaces any list set by an earlier
            // call.
            _powerPhaseExitField.PossibleValues = values;
        }

        /// <summary>
        /// Builds all editor fields. Each checkbox binds to an Enabled property, and each dependent
        /// value field starts enabled or disabled according to that flag's current value.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var chargingTimeFieldCheckBox = new CheckBoxPropertyField("Charging Time", "Charging Time",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.ChargingTimeEnabled), this, this);
            // Accepts 1 to Int32.MaxValue seconds and is disabled while ChargingTimeEnabled is
            // false.
            _chargingTimeField = new NumericUpDownField("Max. Charging Time", "Maximum duration of Power Transfer Phase", PropertyHelper<QiStopCondition>.GetProperty(t => t.ChargingTime),
                FieldType.NumericUpDown, 1, Int32.MaxValue, this)
            {
                Unit = CMeasureUnitValues.Second,
                Enable = _chargingTimeEnabled
            };
            var exitPhaseFieldCheckBox = new CheckBoxPropertyField("Exit Phase", "Exit Phase",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.PowerPhaseExitEnabled), this, this);
            _powerPhaseExitField = new ComboBoxPropertyField("Exit Phase", "Exit the charging loop after the selected phase exits", PropertyHelper<QiStopCondition>.GetProperty(t => t.PowerPhaseExit), this)
            {
                Enable = _powerPhaseExitEnabled
            };
            // Must run after _powerPhaseExitField is assigned, because InitializeRange returns
            // early while that field is null.
            InitializeRange();
            // The delay range starts at 0, and the field shares the exit-phase enable flag, so it
            // is greyed out together with the phase choice.
            _delayField = new NumericUpDownField("Delay", "Additional delay after the selected phase exits", PropertyHelper<QiStopCondition>.GetProperty(t => t.Delay),
                FieldType.NumericUpDown, 0, Int32.MaxValue, this)
            {
                Unit = CMeasureUnitValues.Microsecond,
                Enable = _powerPhaseExitEnabled
            };

            // CE pck during Negotiation
            var ceFieldCheckBox = new CheckBoxPropertyField("CE pck during Negotiation", "Stop charging loop if a Control Error packet is received during Negotiation phase",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.CtrlError), this, this);
            
            // No Negotiation phase
            var noNegoFieldCheckBox = new CheckBoxPropertyField("No Negotiation Phase", "Stop charging loop if the Negotiation Phase is not entered while Medium Power is active",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.NoNego), this, this);

            // Proprietary pck received
            var rcvProprtietaryPacketFieldCheckBox = new CheckBoxPropertyField("Proprietary pck received", "Stop charging loop if a Proprietary packet is received",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.RcvProprietaryPacket), this, this);

            // Reserved pck received
            var rcvReservedPacketFieldCheckBox = new CheckBoxPropertyField("Reserved pck received", "Stop charging loop if a Reserved packet is received",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.RcvReservedPacket), this, this);

            // Selection Phase entries
            var enterSelectionPhaseMaxFieldCheckBox = new CheckBoxPropertyField("Selection Phase entries", "Selection Phase entries",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.MaxTryEnabled), this, this);
            // The range 1 to 255 matches the byte slot this value fills in EndScenario.
            _maxTryField = new ByteNumericUpDownField("Max. Selection Phase entries", "Maximum number of times the Selection Phase has been started",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.MaxTry), FieldType.ByteNumericUpDown, 1, 255, this)
                {
                    Enable = _maxTryEnabled
                };

            // Power Transfer Phase entries
            var enterPowerPhaseMaxFieldCheckBox = new CheckBoxPropertyField("Power Transfer Phase entries", "Power Transfer Phase entries",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.EnterPowerPhaseMaxEnabled), this, this);
            // Same 1 to 255 range. Its initial enabled state comes from
            // _enterPowerPhaseMaxEnabled, which is false by default.
            _enterPowerPhaseMaxField = new ByteNumericUpDownField("Max. Power Transfer Phase entries", "Maximum number of times the Power Transfer Phase has been started",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.EnterPowerPhaseMax), FieldType.ByteNumericUpDown, 1, 255, this)
                {
                    Enable = _enterPowerPhaseMaxEnabled
                };

            // FOD - No FOD request
            var ifNoFodRequestFieldCheckBox = new CheckBoxPropertyField("No FOD request", "Stop charging loop if no FOD Test Result request received in Negotiation phase",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.IfNoFodRequest), this, this);
            
            // FOD - Calibration phase error
            var fodCalibPhaseErrFieldCheckBox = new CheckBoxPropertyField("FOD Calib. phase error", "Stop charging loop if the Received Power packet Mode field is not correct",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.FodCalibPhaseErr), this, this);
            
            // FOD - Calibration timeout
            var fodCalibTimeoutFieldCheckBox = new CheckBoxPropertyField("FOD Calib. timeout", "Stop charging loop if the FOD calibration lasts longer than the specified timeout",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.FodCalibTimeout), this, this);

            // FOD - NACK during calibration
            var fodCalibNakFieldCheckBox = new CheckBoxPropertyField("NACK during FOD Calib.", "Stop charging loop if one of the Received Power packets is NACKed in calibration mode",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.FodCalibNak), this, this);
            
            // FOD - Calibration phase not entered
            var ifNoFodCalibFieldCheckBox = new CheckBoxPropertyField("No FOD Calib. phase", "Stop charging loop if the FOD Calibration phase is not entered while 24bits Received Power packets are received",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.IfNoFodCalib), this, this);

            // Badcount
            var badCountFieldCheckBox = new CheckBoxPropertyField("End Negotiation bad count", "End Negotiation bad count",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.BadCount), this, this);
            
            // FOD on packet on RP
            var ifFodOnRpFieldCheckBox = new CheckBoxPropertyField("FOD on RP", "Stop charging loop if a Foreign Object is detected on Received Power packet",
                PropertyHelper<QiStopCondition>.GetProperty(t => t.FodOnRp), this, this);

            // Each checkbox is placed directly before the value fields it enables; the remaining
            // checkboxes stand alone.
            return new List<PropertyField>
                {
                    // Charging time
                    chargingTimeFieldCheckBox,
                    _chargingTimeField,
                    // Exit phase
                    exitPhaseFieldCheckBox,
                    _powerPhaseExitField,
                    _delayField,
                    // CE
                    ceFieldCheckBox,
                    // No Negotiation Phase
                    noNegoFieldCheckBox,
                    // Proprietary packet
                    rcvProprtietaryPacketFieldCheckBox,
                    // Reserved packet
                    rcvReservedPacketFieldCheckBox,
                    // Selection phase entries
                    enterSelectionPhaseMaxFieldCheckBox,
                    _maxTryField,
                    // Power transfer phase entries
                    enterPowerPhaseMaxFieldCheckBox,
                    _enterPowerPhaseMaxField,
                    // FOD no FOD request
                    ifNoFodRequestFieldCheckBox,
                    // FOD calibration phase error
                    fodCalibPhaseErrFieldCheckBox,
                    // FOD calibration timeout
                    fodCalibTimeoutFieldCheckBox,
                    // FOD calibration NACK
                    fodCalibNakFieldCheckBox,
                    // FOD no calibration
                    ifNoFodCalibFieldCheckBox,
                    // Bad count
                    badCountFieldCheckBox,
                    // FOD on RP
                    ifFodOnRpFieldCheckBox
                };
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            IRQiBaseStation protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            // Gives true only when the coupler returns an IRQiBaseStation; with a null coupler or
            // any other interface object it gives false.
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Set Stop charging conditions"; }
        }

        public override string DescriptionText
        {
            get { return "Set Stop charging conditions.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Assigns through the public setters, so each value that differs from the default raises
        /// OnUserInterfaceDescriptionChanged on the copy. Editor fields are not copied and stay
        /// null on the clone until GetProperties runs on it.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var qi = new QiStopCondition
                         {
                             ExpectedReturnCode = ExpectedReturnCode,
                             Name = Name,
                             ChargingTimeEnabled = _chargingTimeEnabled,
                             ChargingTime = _chargingTime,
                             PowerPhaseExitEnabled = _powerPhaseExitEnabled,
                             PowerPhaseExit = _powerPhaseExit,
                             Delay = _delay,
                             CtrlError = _ctrlError,
                             NoNego = _noNego,
                             RcvProprietaryPacket = _rcvProprietaryPacket,
                             RcvReservedPacket = _rcvReservedPacket,
                             MaxTryEnabled = _maxTryEnabled,
                             MaxTry = _maxTry,
                             EnterPowerPhaseMaxEnabled = _enterPowerPhaseMaxEnabled,
                             EnterPowerPhaseMax = _enterPowerPhaseMax,
                             IfNoFodCalib = _ifNoFodCalib,
                             IfNoFodRequest = _ifNoFodRequest,
                             FodCalibNak = _fodCalibNak,
                             FodCalibPhaseErr = _fodCalibPhaseErr,
                             FodCalibTimeout = _fodCalibTimeout,
                             FodOnRp = _fodOnRp,
                             BadCount= _badCount
                         };
            return qi;
        }

        /// <summary>
        /// Builds the EndScenario word first, then configures the device with the success charging
        /// time, then the exit-phase behaviour, and finally the scenario.
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Bit layout: bits 0 to 10 are single flags from 0x1 to 0x400, bits 16 to 23 hold the
            // Selection Phase limit, and bits 24 to 31 hold the Power Transfer Phase limit; bits
            // 11 to 15 are never set here. For example, CtrlError and FodOnRp on with MaxTry 10
            // enabled and the other limit off gives 0x1 + 0x400 + 0xA0000 = 0x000A0401.
            uint scenario = 0;
            if (_ctrlError)
            {
                scenario += 0x1;
            }
            if (_noNego)
            {
                scenario += 0x2;
            }
            if (_rcvProprietaryPacket)
            {
                scenario += 0x4;
            }
            if (_rcvReservedPacket)
            {
                scenario += 0x8;
            }
            if (_maxTryEnabled)
            {
                // A byte shifted by 16 occupies bits 16 to 23 only, so this addition never
                // overlaps the flags or the other counter. For example, MaxTry 255 adds
                // 0x00FF0000.
                scenario += ((uint)_maxTry) << 16;
            }
            if (_enterPowerPhaseMaxEnabled)
            {
                // The shift by 24 puts the count in the top byte, so a limit of 3 adds 0x03000000.
                // At the initial value of 0, nothing is added even when the condition is enabled.
                scenario += ((uint)_enterPowerPhaseMax) << 24;
            }
            if (_ifNoFodRequest)
            {
                // The flags from here on fill bits 4 to 10. Because each adds a distinct power of
                // two, addition gives the same result as a bitwise OR.
                scenario += 0x10;
            }
            if (_fodCalibPhaseErr)
            {
                scenario += 0x20;
            }
            if (_fodCalibTimeout)
            {
                scenario += 0x40;
            }
            if (_fodCalibNak)
            {
                scenario += 0x80;
            }
            if (_ifNoFodCalib)
            {
                scenario += 0x100;
            }
            if (_badCount)
            {
                scenario += 0x200;
            }
            if (_fodOnRp)
            {
                scenario += 0x400;
            }
            // This is a direct cast, so a coupler for which Exists returns false makes it throw,
            // either here or at the first property assignment.
            var qi = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            // Sends 0 when the charging-time condition is off; otherwise it sends ChargingTime,
            // which the editor labels in seconds.
            qi.SuccessChargingTime = (UInt32)(_chargingTimeEnabled ? _chargingTime : 0);
            if (_powerPhaseExitEnabled)
            {
                // Passes the delay, cast to UInt32, together with the chosen phase.
                qi.ExitAfterPhase((UInt32)_delay, _powerPhaseExit);
            }
            else
            {
                qi.DisableExitPhase();
            }
            qi.EndScenario = scenario;
        }
    }
}
