/*
 * Configures and sends the Qi power receiver's End Power Transfer packet as a script command. The
 * property setters store each value, re-run EnableComponents to grey out dependent editor fields,
 * and raise the description-changed notification, but only when the value actually changes.
 * GetProperties creates the editor fields and keeps references to most of them, so that later
 * setter calls can update their enabled state. ExecuteNative reads the stored values and makes one
 * EndPowerTransferPacket call on the coupler's RQiMobileDevice interface. When sending is switched
 * off, that call gets zero or false for every value.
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
using LanraRa.Resources.Collections;
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Command for sending an End Power Transfer Packet
    /// </summary>
    public class RQiEndPowerTransfer : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Category path for this command, returned as the same array instance on each Arborescence
        /// call.
        /// </summary>
        private readonly String[] _arborescence = new[] { "Qi", "Power Receiver Emulation", "Initial Configuration", "End Power Transfer Packet" };
        private Boolean _delayEnabled;
        /// <summary>
        /// Starts at 1 to match the minimum of the Delay editor field.
        /// </summary>
        private int _delay = 1;
        private int _delayExit;
        private byte _error;
        private Boolean _jump;
        private Boolean _leave;
        private EQiEndPowerTransferValue _errorName;
        private ByteNumericUpDownField _errorField;
        private NumericUpDownField _delayField;
        private NumericUpDownField _delayExitField;
        private CheckBoxPropertyField _jumpField;
        private CheckBoxPropertyField _leaveField;
        private ComboBoxPropertyField _errorNameField;
        
        /// <summary>
        /// Applies the dependency rules between the editor fields. Each field is null until
        /// GetProperties has run, hence the checks. Later rules read Enable values set by earlier
        /// ones, so the order of the steps matters. Example: with DelayEnabled true and Jump true,
        /// Leave and Exit Delay are disabled. With Jump false and Leave true, every field is
        /// enabled except the raw code field, which stays disabled unless the code is
        /// VendorSpecific.
        /// </summary>
        private void EnableComponents()
        {
            if (_delayField != null)
                _delayField.Enable = _delayEnabled;
            if (_errorNameField != null)
                _errorNameField.Enable = _delayEnabled;
            if (_errorField != null && _errorNameField != null)
                _errorField.Enable = (_errorNameField.Enable && _errorName == EQiEndPowerTransferValue.VendorSpecific);
            if (_jumpField != null)
                _jumpField.Enable = _delayEnabled;
            if (_leaveField != null && _jumpField != null)
                _leaveField.Enable = (_delayEnabled && (!_jumpField.Enable || !_jump));
            if (_delayExitField != null && _leaveField != null)
                _delayExitField.Enable = (_delayEnabled && _leaveField.Enable && _leave);
        }

        /// <summary>
        /// State for sending End Power Transfer
        /// </summary>
        [XmlElement]
        public Boolean DelayEnabled
        {
            get { return _delayEnabled; }
            set
            {
                // Assigning the current value is a no-op: neither field states nor the
                // description-changed notification are touched.
                if (_delayEnabled != value)
                {
                    _delayEnabled = value;
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Delay before sending End Power Transfer
        /// </summary>
        [XmlElement]
        public int Delay
        {
            get { return _delay; }
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Error value for End Power Transfer Packet
        /// </summary>
        [XmlElement]
        public Byte Error
        {
            get { return _error; }
            set
            {
                if (_error != value)
                {
                    _error = value;
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Error value as enum for End Power Transfer Packet
        /// </summary>
        [XmlElement]
        public EQiEndPowerTransferValue ErrorName
        {
            get { return _errorName; }
            set
            {
                if (_errorName != value)
                {
                    _errorName = value;
                    // Keeps the raw byte in step with the chosen enum value and refreshes its
                    // field, since the field shows _error rather than ErrorName. A vendor-specific
                    // code keeps the raw byte, so a copy or a reload keeps the code given by hand.
                    if (value != EQiEndPowerTransferValue.VendorSpecific)
                        _error = (Byte) value;
                    if (_errorField != null)
                        _errorField.UpdateValue();
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Jump or not to Selection phase
        /// </summary>
        [XmlElement]
        public Boolean Jump
        {
            get { return _jump; }
            set
            {
                if (_jump != value)
                {
                    _jump = value;
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Leave after sending or not End Power Transfer Packet
        /// </summary>
        [XmlElement]
        public Boolean Leave
        {
            get { return _leave; }
            set
            {
                if (_leave != value)
                {
                    _leave = value;
                    EnableComponents();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Delay before exiting Power Charging process
        /// </summary>
        [XmlElement]
        public int ExitDelay
        {
            get { return _delayExit; }
            set
            {
                if (_delayExit != value)
                {
                    // This setter does not call EnableComponents, because no rule in
                    // EnableComponents reads the exit delay.
                    _delayExit = value;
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
                return "Qi".Trim() + " Power Receiver Emulation:End Power Transfer Packet";
            }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                String inParameter;
                // Example: DelayEnabled true and Delay 1500 gives "1,500", then the microsecond
                // unit text, then the phase wording. N0 with the invariant culture adds comma
                // group separators and no decimals.
                if (_delayEnabled)
                    inParameter = _delay.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Microsecond + " after entering Power Transfer Phase";
                else
                    inParameter = "Never";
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
            // Builds a new set of fields on every call and replaces the stored references, so only
            // the latest fields follow later setter changes. The initial Enable values repeat the
            // rules in EnableComponents.
            var doPckEnableField = new CheckBoxPropertyField("Send End Power Transfer", "Send an End Power Transfer after entering Power Transfer Phase", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.DelayEnabled), this, this);
            // Delay must be at least 1 microsecond here, while Exit Delay further down allows 0.
            _delayField = new NumericUpDownField("Delay", "Set delay to wait after entering Power Transfer Phase and before sending End Power Transfer Packet", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.Delay), FieldType.NumericUpDown, 1, Int32.MaxValue, this) { Unit = CMeasureUnitValues.Microsecond, Enable = _delayEnabled };
            _errorNameField = new ComboBoxPropertyField("End Power Transfer Code", "Set End Power Transfer Code field", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.ErrorName), this) { Enable = _delayEnabled };

            // Shares its label with the combo box; the combo picks a named code, while this field
            // accepts any byte from 0x00 to 0xFF.
            _errorField = new ByteNumericUpDownField("End Power Transfer Code", "Set End Power Transfer Code field", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.Error), FieldType.ByteNumericUpDown, 0x00, 0xFF, this) { Enable = (_delayEnabled && _errorName == EQiEndPowerTransferValue.VendorSpecific) };
            _jumpField = new CheckBoxPropertyField("Restart", "Jump to Selection phase after sending the End Power Transfer Packet", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.Jump), this, this) { Enable = _delayEnabled };
            // Reads _jumpField.Enable, so _jumpField has to be built first; in the same way,
            // _delayExitField reads _leaveField.Enable.
            _leaveField = new CheckBoxPropertyField("Leave Process", "Leave Power Charging process after sending the End Power Transfer Packet", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.Leave), this, this) { Enable = _delayEnabled && (!_jumpField.Enable || !_jump) };
            _delayExitField = new NumericUpDownField("Exit Delay", "Set delay to wait after sending End Power Transfer Packet", PropertyHelper<RQiEndPowerTransfer>.GetProperty(t => t.ExitDelay), FieldType.NumericUpDown, 0, Int32.MaxValue, this) { Unit = CMeasureUnitValues.Microsecond, Enable = _delayEnabled && _leaveField.Enable && _leave };

            return new List<PropertyField>
            {
                doPckEnableField,
                _delayField,
                _errorNameField,
                _errorField,
                _jumpField,
                _leaveField,
                _delayExitField
            };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            // Returns true only for a non-null coupler whose RQiMobileDevice interface implements
            // IRQiMobileDevice; the as-cast yields null otherwise.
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
                return "Send End Power Packet during Power Transfer Phase";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Send End Power Packet during Power Transfer Phase.\nThis command should be called before starting the charging loop";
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
            // Values go through the property setters. The new instance has no editor fields yet,
            // so EnableComponents changes nothing. Error is set before ErrorName, so if ErrorName
            // changes on the clone to a code other than VendorSpecific, its setter writes that
            // code's value over the byte.
            var clone = new RQiEndPowerTransfer
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                DelayEnabled = _delayEnabled,
                Delay = _delay,
                ExitDelay = _delayExit,
                Error = _error,
                ErrorName = _errorName,
                Jump = _jump,
                Leave = _leave
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This cast is unchecked; Exists is where the interface is tested.
            var deviceInterface = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            // When sending is off, every value is passed as zero or false whatever is stored, and
            // the stored settings stay in the fields for a later re-enable.
            if (_delayEnabled)
            {
                // Leave counts only without Restart, and the exit delay is sent as 0 unless Leave
                // counts, so values kept from an earlier edit have no effect.
                var leave = _leave && !_jump;
                var delayExit = leave ? _delayExit : 0;
                deviceInterface.EndPowerTransferPacket((UInt32) delayExit, 0x0000, 0x00, (UInt32)_delay, _error, _jump, leave);
            }
            else
                deviceInterface.EndPowerTransferPacket(0, 0x0000, 0x00, 0, 0, false, false);
        }

        #endregion
    }
}
