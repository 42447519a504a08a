/*
 * Selects the conditions that end the emulated Qi power receiver's charging loop and sends them to
 * the device as one script command. Most conditions pair an enable flag with a limit value. Each
 * flag's setter also switches the matching editor field, which exists only after GetProperties has
 * built it. InParameter turns the enabled conditions into one readable sentence. ExecuteNative
 * passes each limit to SelectEndConditions, replacing any disabled one with zero while keeping the
 * stored limit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Command for selecting Charging stop conditions as Power Receiver
    /// </summary>
    public class RQiStopCondition : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new[] {"Qi", "Power Receiver Emulation", "Initial Configuration", "Stop Charging Conditions"};
        private bool _chargingTimeEnabled;
        private int _chargingTime;
        private bool _powerPhaseEntryEnabled;
        private byte _powerPhaseEntry;
        private bool _ctrlErrorEnabled;
        /// <summary>
        /// Starts at 2 to match the minimum of its editor field.
        /// </summary>
        private byte _ctrlError = 2;
        /// <summary>
        /// Packet reception during Power Transfer is a plain on/off condition, with no limit value
        /// or value field of its own.
        /// </summary>
        private bool _rxPowerTransfer;
        private bool _selectionPhaseEntryEnabled;
        private byte _selectionPhaseEntry;
        /// <summary>
        /// Kept from GetProperties so the enable-flag setters can toggle these fields. They are
        /// null before the first GetProperties call, which is why each setter checks them.
        /// </summary>
        private ByteNumericUpDownField _powerPhaseEntryField;
        private ByteNumericUpDownField _ctrlErrorField;
        private ByteNumericUpDownField _selectionPhaseEntryField;
        private NumericUpDownField _chargingTimeField;

        /// <summary>
        /// Charging time stop condition enabling
        /// </summary>
        [XmlElement]
        public bool ChargingTimeEnabled
        {
            get { return _chargingTimeEnabled; }
            set
            {
                if (_chargingTimeEnabled != value)
                {
                    _chargingTimeEnabled = value;
                    // Only this field changes state; the checkbox that drives it is not stored.
                    if (_chargingTimeField != null)
                        _chargingTimeField.Enable = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Charging time
        /// </summary>
        [XmlElement]
        public int ChargingTime
        {
            get { return _chargingTime; }
            set
            {
                if (_chargingTime != value)
                {
                    // Changing a limit affects no field's enabled state, only the description.
                    _chargingTime = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Power Transfer phase entry stop condition enabling
        /// </summary>
        [XmlElement]
        public bool PowerPhaseEntryEnabled
        {
            get { return _powerPhaseEntryEnabled; }
            set
            {
                if (_powerPhaseEntryEnabled != value)
                {
                    _powerPhaseEntryEnabled = value;
                    if (_powerPhaseEntryField != null)
                        _powerPhaseEntryField.Enable = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Max. Power Transfer phase entries
        /// </summary>
        [XmlElement]
        public byte PowerPhaseEntry
        {
            get { return _powerPhaseEntry; }
            set
            {
                if (_powerPhaseEntry != value)
                {
                    _powerPhaseEntry = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Control Error stop conditions
        /// </summary>
        [XmlElement]
        public bool CtrlErrorEnabled
        {
            get { return _ctrlErrorEnabled; }
            set
            {
                if (_ctrlErrorEnabled != value)
                {
                    _ctrlErrorEnabled = value;
                    if (_ctrlErrorField != null)
                        _ctrlErrorField.Enable = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Nb Control Error Packet
        /// </summary>
        [XmlElement]
        public byte CtrlError
        {
            get { return _ctrlError; }
            set
            {
                if (_ctrlError != value)
                {
                    _ctrlError = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Reception of a packet during Power Tranfer stop condition enabling
        /// </summary>
        [XmlElement]
        public bool RxPowerTransfer
        {
            get { return _rxPowerTransfer; }
            set
            {
                if (_rxPowerTransfer != value)
                {
                    _rxPowerTransfer = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Selection Phase entry stop condition enabling
        /// </summary>
        [XmlElement]
        public bool SelectionPhaseEntryEnabled
        {
            get { return _selectionPhaseEntryEnabled; }
            set
            {
                if (_selectionPhaseEntryEnabled != value)
                {
                    _selectionPhaseEntryEnabled = value;
                    if (_selectionPhaseEntryField != null)
                        _selectionPhaseEntryField.Enable = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Selection Phase Entry
        /// </summary>
        [XmlElement]
        public byte SelectionPhaseEntry
        {
            get { return _selectionPhaseEntry; }
            set
            {
                if (_selectionPhaseEntry != value)
                {
                    _selectionPhaseEntry = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region Overrides
        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Stop Charging Conditions";
            }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Starts empty and grows by one clause for each enabled condition; with none
                // enabled, the result stays empty. The charging-time clause always comes first and
                // starts with the number. Any other first clause starts with "After", and each
                // later clause is joined with ", after".
                String inParameter = String.Empty;
                // Example: ChargingTime 30 and CtrlError 5, both enabled, give "30", then the
                // second unit text, then " after start of Power Transfer Phase, after transmission
                // of 5 Control Error Packets".
                if (_chargingTimeEnabled)
                    inParameter += _chargingTime.ToString("N0", CultureInfo.InvariantCulture) + Resources.Collections.CMeasureUnitValues.Second + " after start of Power Transfer Phase";
                if (_powerPhaseEntryEnabled)
                {
                    // A non-blank string means an earlier clause was added, which decides between
                    // the capitalised opening and the joining form.
                    if (!String.IsNullOrWhiteSpace(inParameter))
                        inParameter += ", after ";
                    else
                        inParameter += "After ";
                    // Byte limits use plain invariant formatting with no group separators, unlike
                    // the charging time.
                    inParameter += _powerPhaseEntry.ToString(CultureInfo.InvariantCulture) + " Power Transfer Phase entries";
                }
                if (_ctrlErrorEnabled)
                {
                    if (!String.IsNullOrWhiteSpace(inParameter))
                        inParameter += ", after ";
                    else
                        inParameter += "After ";
                    inParameter += "transmission of " + _ctrlError.ToString(CultureInfo.InvariantCulture) + " Control Error Packets";
                }
                if (_rxPowerTransfer)
                {
                    if (!String.IsNullOrWhiteSpace(inParameter))
                        inParameter += ", after ";
                    else
                        inParameter += "After ";
                    inParameter += "reception of packet during Power Transfer Phase";
                }
                if (_selectionPhaseEntryEnabled)
                {
                    if (!String.IsNullOrWhiteSpace(inParameter))
                        inParameter += ", after ";
                    else
                        inParameter += "After ";
                    inParameter += _selectionPhaseEntry.ToString(CultureInfo.InvariantCulture) + " Selection Phase entries";
                }
                return inParameter;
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

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each checkbox is listed right before the limit field it controls, except the
            // packet-reception checkbox, which has none. New fields replace the stored references
            // on every call.
            var chargingTimeEnable = new CheckBoxPropertyField("Charging Time", "Charging Time", PropertyHelper<RQiStopCondition>.GetProperty(t => t.ChargingTimeEnabled), this, this);
            // Ranges: charging time from 1 second up, entry counts from 1 to 255, and the Control
            // Error count from 2 to 255. Each value field starts enabled only if its flag is set.
            _chargingTimeField = new NumericUpDownField("Min. Charging Time", "Minimum duration of Power Transfer Phase", PropertyHelper<RQiStopCondition>.GetProperty(t => t.ChargingTime), FieldType.NumericUpDown, 1, Int32.MaxValue, this) { Unit = Resources.Collections.CMeasureUnitValues.Second, Enable = _chargingTimeEnabled };
            var powerPhaseEntryEnable = new CheckBoxPropertyField("Power Transfer Phase entries", "Power Transfer Phase entries", PropertyHelper<RQiStopCondition>.GetProperty(t => t.PowerPhaseEntryEnabled), this, this);
            _powerPhaseEntryField = new ByteNumericUpDownField("Max. Power Transfer Phase entries", "Maximum number of times the Power Transfer Phase has been started", PropertyHelper<RQiStopCondition>.GetProperty(t => t.PowerPhaseEntry), FieldType.ByteNumericUpDown, 1, 255, this) { Enable = _powerPhaseEntryEnabled };
            var rxPowerTransferEnable = new CheckBoxPropertyField("Pck reception during Power Transfer", "Packet reception during Power Transfer Phase", PropertyHelper<RQiStopCondition>.GetProperty(t => t.RxPowerTransfer), this, this);
            var ctrlErrorEnable = new CheckBoxPropertyField("Control Error packet", "Stop charging loop when a specific number of Control Error packets are transmitted", PropertyHelper<RQiStopCondition>.GetProperty(t => t.CtrlErrorEnabled), this, this);
            _ctrlErrorField = new ByteNumericUpDownField("Max. Transmitted Ctrl Error Pck", "Maximum number of Control Error Packets sent", PropertyHelper<RQiStopCondition>.GetProperty(t => t.CtrlError), FieldType.ByteNumericUpDown, 2, 255, this) { Enable = _ctrlErrorEnabled };
            var selectionPhaseEntryEnable = new CheckBoxPropertyField("Selection Phase entries", "Selection Phase entries", PropertyHelper<RQiStopCondition>.GetProperty(t => t.SelectionPhaseEntryEnabled), this, this);
            _selectionPhaseEntryField = new ByteNumericUpDownField("Max. Selection Phase entries", "Maximum number of times the Selection Phase has been started", PropertyHelper<RQiStopCondition>.GetProperty(t => t.SelectionPhaseEntry), FieldType.ByteNumericUpDown, 1, 255, this) { Enable = _selectionPhaseEntryEnabled };

            return new List<PropertyField>
            {
                chargingTimeEnable,
                _chargingTimeField,
                powerPhaseEntryEnable,
                _powerPhaseEntryField,
                rxPowerTransferEnable,
                ctrlErrorEnable,
                _ctrlErrorField,
                selectionPhaseEntryEnable,
                _selectionPhaseEntryField
            };
        }

        /// <summary>
        /// Returns true only for a non-null coupler whose RQiMobileDevice interface implements
        /// IRQiMobileDevice.
        /// </summary>
        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler != null) {
                var deviceInterface = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
                return deviceInterface != null;
            }
            return false;
        }

        public override String ToolTipText
        {
            get
            {
                return "Set Stop charging conditions";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set Stop charging conditions.\nThis command should be called before starting the charging loop";
            }
        }

        public override String[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Flags are set before values, through the setters. The clone has no editor fields, so
            // only the stored values and the notifications are affected.
            var clone = new RQiStopCondition
                             {
                                 ExpectedReturnCode = ExpectedReturnCode,
                                 Name = Name,
                                 ChargingTimeEnabled = _chargingTimeEnabled,
                                 ChargingTime = _chargingTime,
                                 PowerPhaseEntryEnabled = _powerPhaseEntryEnabled,
                                 PowerPhaseEntry = _powerPhaseEntry,
                                 CtrlErrorEnabled = _ctrlErrorEnabled,
                                 CtrlError = _ctrlError,
                                 RxPowerTransfer = _rxPowerTransfer,
                                 SelectionPhaseEntryEnabled = _selectionPhaseEntryEnabled,
                                 SelectionPhaseEntry = _selectionPhaseEntry
                             };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This cast is unchecked; Exists is where the interface is tested.
            var deviceInterface = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // Each disabled condition is sent as zero, packet reception is sent as 1 or 0, and the
            // phase argument is always FromStart. Example: with only PowerPhaseEntry enabled at 3,
            // the call gets 0, 3, 0, FromStart, 0, 0.
            deviceInterface.SelectEndConditions(_chargingTimeEnabled ? (UInt32) _chargingTime : 0, _powerPhaseEntryEnabled ? _powerPhaseEntry : (Byte) 0, _ctrlErrorEnabled ? _ctrlError : (Byte) 0, EQiPowerTransferPhase.FromStart, _rxPowerTransfer ? (Byte) 1 : (Byte) 0, _selectionPhaseEntryEnabled ? _selectionPhaseEntry : (Byte) 0);
        }

        #endregion
    }
}
