/*
 * Configures how an emulated Qi power receiver behaves in the negotiation phase, as a script
 * command. The options live in XML-serialized properties. ExecuteNative packs them into one 64-bit
 * scenario word, made of flag bits plus two byte-wide fields, and hands it to the device's
 * SelectScenario for the Negotiation phase. Setters raise a description-changed event only on real
 * changes. Once GetProperties has built the editor fields, setters also switch dependent fields on
 * or off. Exists requires the coupler's QiRqi interface to be an IRQiMobileDevice, the same
 * interface ExecuteNative casts to, and CloneWithSameArgs copies every option into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Set Negotiation scenario
    /// </summary>
    public class RQiScenarioNego:CAbstractCommand,IScriptCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Negotiation Scenario" };
        /// <summary>
        /// A new command starts with restart on a missing negotiation answer, autonegotiation with
        /// up to 3 resends, the End Negotiation packet and the Request FOD Status packet turned on;
        /// every other option starts off.
        /// </summary>
        private bool _restartIfNoNego = true;
        private bool _getIdent;
        private bool _getConfig;
        private bool _autoNego = true;
        private byte _resendMax = 3;
        private bool _sendEndNego = true;
        private bool _sendWpid;
        private bool _restartIfNak;
        private bool _sendEndPowerTransfer;
        /// <summary>
        /// Raw End Power Transfer code byte; the ErrorName setter writes it for named values, while
        /// the Error property sets it directly.
        /// </summary>
        private byte _error;
        private bool _endPowerTransferJump;
        private bool _sendFod = true;
        private bool _forceSendFod;
        private EQiEndPowerTransferValue _errorName;
        /// <summary>
        /// Editor fields kept from the latest GetProperties call so setters can change their Enable
        /// state; they are null until GetProperties has run, which is why every setter checks them
        /// for null first.
        /// </summary>
        private CheckBoxPropertyField _restartIfNakField;
        private CheckBoxPropertyField _endPowerTransferJumpField;
        private CheckBoxPropertyField _forceSendFodField;
        private ByteNumericUpDownField _resendMaxField;
        private ByteNumericUpDownField _errorField;
        private ComboBoxPropertyField _errorNameField;
        
        /// <summary>
        /// Restart if no receiving Config Packet
        /// </summary>
        [XmlElement]
        public bool RestartIfNoNego
        {
            get
            {
                return _restartIfNoNego;
            }
            set
            {
                // Each setter in this class returns early on an unchanged value, so the
                // description-changed event fires only on real changes; assigning a value equal to
                // the current one, as a clone may do with defaults, raises nothing.
                if (_restartIfNoNego == value)
                    return;
                _restartIfNoNego = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Request Power Transmitter Identification
        /// </summary>
        [XmlElement]
        public bool GetIdent
        {
            get
            {
                return _getIdent;
            }
            set
            {
                if (_getIdent == value)
                    return;
                _getIdent = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Request Power Transmitter configuration
        /// </summary>
        [XmlElement]
        public bool GetConfig
        {
            get
            {
                return _getConfig;
            }
            set
            {
                if (_getConfig == value)
                    return;
                _getConfig = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Automatically negotiate power transfer parameters
        /// </summary>
        [XmlElement]
        public bool AutoNego
        {
            get
            {
                return _autoNego;
            }
            set
            {
                if (_autoNego == value)
                    return;
                _autoNego = value;
                // Max Resend is editable only while autonegotiation is on, matching ExecuteNative,
                // which encodes ResendMax only inside the AutoNego branch.
                if (_resendMaxField != null)
                    _resendMaxField.Enable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Max number of resend
        /// </summary>
        [XmlElement]
        public byte ResendMax
        {
            get
            {
                return _resendMax;
            }
            set
            {
                if (_resendMax == value)
                    return;
                _resendMax = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sent End Negotiation Packet
        /// </summary>
        [XmlElement]
        public bool SendEndNego
        {
            get
            {
                return _sendEndNego;
            }
            set
            {
                if (_sendEndNego == value)
                    return;
                _sendEndNego = value;
                // The NAK restart option depends on End Negotiation being sent; ExecuteNative
                // likewise sets bit 5 only when bit 4 is set.
                if (_restartIfNakField != null)
                    _restartIfNakField.Enable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Restart if End Negotiation packet is not ACKnowledge
        /// </summary>
        [XmlElement]
        public bool RestartIfNak
        {
            get
            {
                return _restartIfNak;
            }
            set
            {
                if (_restartIfNak == value)
                    return;
                _restartIfNak = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sent End Power Transfer Packet
        /// </summary>
        [XmlElement]
        public bool SendEndPowerTransfer
        {
            get
            {
                return _sendEndPowerTransfer;
            }
            set
            {
                if (_sendEndPowerTransfer == value)
                    return;
                _sendEndPowerTransfer = value;
                if (_errorNameField != null)
                    _errorNameField.Enable = value;
                // Must run after the name field's Enable is updated just above: the raw code is
                // editable only when EPT is sent and the name is Other. For example, turning EPT
                // on with ErrorName Other enables it, while any other name leaves it disabled
                // because the name supplies the code.
                if ((_errorField != null) & (_errorNameField != null))
                    _errorField.Enable = _errorNameField.Enable &
                                         (_errorName == EQiEndPowerTransferValue.Other);
                if (_endPowerTransferJumpField!=null)    
                    _endPowerTransferJumpField.Enable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// End Power transfer Code
        /// </summary>
        [XmlElement]
        public byte Error
        {
            get
            {
                return _error;
            }
            set
            {
                if (_error == value)
                    return;
                _error = value;
                // Changing the code re-applies the jump option's enable state from
                // SendEndPowerTransfer, as the other EPT setters do.
                if (_endPowerTransferJumpField!=null)    
                    _endPowerTransferJumpField.Enable = _sendEndPowerTransfer;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// End Power transfer Code Name
        /// </summary>
        [XmlElement]
        public EQiEndPowerTransferValue ErrorName
        {
            get
            {
                return _errorName;
            }
            set
            {
                if (_errorName == value)
                    return;
                _errorName = value;
                // Choosing a name other than Other also overwrites the raw code with that enum's
                // byte value; Other keeps the code given by hand, also on reload. The write goes
                // to the field directly, so the Error setter's own notification is skipped; only
                // one event is raised, at the end of this setter.
                if (value != EQiEndPowerTransferValue.Other)
                    _error = (byte) value;
                if (_errorField != null)
                {
                    // The numeric field is refreshed here because _error may just have been
                    // overwritten above without passing through the Error property.
                    _errorField.UpdateValue();
                    if (_errorNameField != null)
                        _errorField.Enable = _errorNameField.Enable &
                                             (_errorName == EQiEndPowerTransferValue.Other);
                }
                if (_endPowerTransferJumpField!=null)    
                    _endPowerTransferJumpField.Enable = _sendEndPowerTransfer;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Jump to Specified Phase after EPT Packet
        /// </summary>
        [XmlElement]
        public bool Jump
        {
            get
            {
                return _endPowerTransferJump;
            }
            set
            {
                if (_endPowerTransferJump == value)
                    return;
                _endPowerTransferJump = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sent Request Fod Status Packet
        /// </summary>
        [XmlElement]
        public bool SendFod
        {
            get
            {
                return _sendFod;
            }
            set
            {
                if (_sendFod == value)
                    return;
                _sendFod = value;
                // The renegotiation FOD option is editable only while SendFod is on.
                if (_forceSendFodField!=null)    
                    _forceSendFodField.Enable = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sent WPID packet
        /// </summary>
        [XmlElement]
        public bool SendWpid
        {
            get
            {
                return _sendWpid;
            }
            set
            {
                if (_sendWpid == value)
                    return;
                _sendWpid = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Force Send Request FOD Status during negotiation
        /// </summary>
        [XmlElement]
        public bool ForceSendFod
        {
            get
            {
                return _forceSendFod;
            }
            set
            {
                if (_forceSendFod == value)
                    return;
                _forceSendFod = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #region Abstract Class Properties

        /// <summary>
        /// Resolves to "Qi Power Receiver Emulation:Negotiation Scenario".
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return string.Concat("Qi".Trim(), " Power Receiver Emulation:Negotiation Scenario"); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // The command takes no input or output parameters; everything it needs is in its own
            // serialized options.
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion
        #region Abstract class methods

        /// <summary>
        /// Builds one editor field per option, each bound to its property through the lambda given
        /// to PropertyHelper. Six fields are also stored in members so setters can toggle Enable
        /// later. Every call replaces those six, so only the latest set follows later changes. Each
        /// initial Enable value follows the same rule its controlling setter applies.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            CheckBoxPropertyField autoField = new CheckBoxPropertyField("Restart if no answer after Config.",
                "Restart if no answer after Configuration Packet", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.RestartIfNoNego), this, this);
            CheckBoxPropertyField getIdField = new CheckBoxPropertyField("Request Power Transmitter Ident.",
                "Request Power Transmitter Identification", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.GetIdent), this, this);
            CheckBoxPropertyField getCfgField = new CheckBoxPropertyField("Request Power Transmitter Capab.",
                "Request Power Transmitter Capability", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.GetConfig), this, this);
            CheckBoxPropertyField autoNegoField = new CheckBoxPropertyField("Autonegotiation",
                "Autonegotiation", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.AutoNego), this, this);
            // Editor range is 0 to 9; the value lands in bits 16 to 23 of the scenario word when
            // AutoNego is on.
            _resendMaxField = new ByteNumericUpDownField("Max Resend","Maximum number of Negotiation packets retransmission"
                , PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.ResendMax),FieldType.ByteNumericUpDown,0,9,this) {Enable = _autoNego};
            CheckBoxPropertyField sendEndNegoField = new CheckBoxPropertyField("Send End Negotiation Packet",
                "Send End Negotiation Packet after Negotiation phase", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.SendEndNego), this, this);
            _restartIfNakField = new CheckBoxPropertyField("Restart if End Nego Pck Nacked",
                "Restart if End Nego Pck does not receive an ACK", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.RestartIfNak), this, this) {Enable = _sendEndNego};
            CheckBoxPropertyField sendEptField = new CheckBoxPropertyField("Send End Power Transfer Packet",
                "Send End Power Transfer Packet", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.SendEndPowerTransfer), this, this);
            _errorNameField = new ComboBoxPropertyField("End Power Transfer Code","Set End Power Transfer Code field", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.ErrorName),this) {Enable = _sendEndPowerTransfer};
            // The raw code field covers the full byte 0x00 to 0xFF. It starts enabled only when
            // EPT is sent and ErrorName is Other; otherwise it displays the value the ErrorName
            // setter derived.
            _errorField = new ByteNumericUpDownField("End Power Transfer Code","Set End Power Transfer Code field", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.Error),FieldType.ByteNumericUpDown,0,0xFF,this) {Enable = _sendEndPowerTransfer & (_errorName==EQiEndPowerTransferValue.Other)};
            _endPowerTransferJumpField = new CheckBoxPropertyField("Allow phase change","Jump to specified phase after sending the End Power Transfer Packet", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.Jump),this,this) {Enable = _sendEndPowerTransfer};
            CheckBoxPropertyField sendRfodField = new CheckBoxPropertyField("Send Request FOD Status pck",
                "Send Request FOD Status packet", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.SendFod), this, this);
            _forceSendFodField = new CheckBoxPropertyField("Send Request FOD in renegotiation",
                "Send Request FOD Status packet during renegotiation", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.ForceSendFod), this, this) {Enable = _sendFod};
            CheckBoxPropertyField sendWpidField = new CheckBoxPropertyField("Send WPID pck",
                "Send Wireless Power ID packet", PropertyHelper<RQiScenarioNego>.GetProperty(t=>t.SendWpid), this, this);
            return new List<PropertyField> { autoField, getIdField, getCfgField ,autoNegoField, _resendMaxField,sendEndNegoField,
                _restartIfNakField, sendEptField, _errorNameField ,_errorField ,_endPowerTransferJumpField ,sendRfodField, _forceSendFodField, sendWpidField};
        }

        /// <summary>
        /// Returns true only when a coupler is given and its QiRqi protocol interface is an
        /// IRQiMobileDevice; a null coupler or any other interface type yields false.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            if (!(coupler.GetProtocolInterface(EProtocolInterface.QiRqi) is MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice))
                return false;
            return true;
        }

        public override string ToolTipText
        {
            get { return "Set Power Charging scenario during Negotiation Phase"; }
        }

        public override string DescriptionText
        {
            get { return "Set Power Charging scenario during Negotiation Phase.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance has no editor fields yet, so these setters only store values and
            // raise events. ErrorName is assigned before Error, so whatever the name setter writes
            // into the code, the final value is the source's own _error.
            RQiScenarioNego result = new RQiScenarioNego
                                          {
                                              ExpectedReturnCode = ExpectedReturnCode,
                                              Name = Name,
                                              RestartIfNoNego = _restartIfNoNego,
                                              GetIdent = _getIdent,
                                              GetConfig = _getConfig,
                                              AutoNego = _autoNego,
                                              ResendMax = _resendMax,
                                              SendEndNego = _sendEndNego,
                                              RestartIfNak = _restartIfNak,
                                              SendEndPowerTransfer = _sendEndPowerTransfer,
                                              ErrorName = _errorName,
                                              Error = _error,
                                              Jump = _endPowerTransferJump,
                                              SendFod=_sendFod,
                                              ForceSendFod = _forceSendFod,
                                              SendWpid = _sendWpid
                                          };
            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Base execution runs first, before the scenario word is built and sent.
            base.ExecuteNative(coupler, args, parent);
            // Each option adds its own bit, and the two byte fields sit in bits 16 to 23 and 32 to
            // 39, so no parts overlap and += acts as a bitwise OR. With the defaults
            // (RestartIfNoNego, AutoNego with ResendMax 3, SendEndNego, SendFod) the word is 0x1 +
            // 0x8 + 0x30000 + 0x10 + 0x200 = 0x30219.
            ulong scenario=0;
            if (_restartIfNoNego)
                scenario += 1;
            if (_getIdent)
                scenario += 1 << 1;
            if (_getConfig)
                scenario += 1 << 2;
            if (_autoNego)
            {
                scenario += 1 << 3;
                // The cast to ulong comes before the shift; ResendMax 3 adds 0x30000.
                scenario += ((ulong)_resendMax) << 16;
            }
            if (_sendEndNego)
            {
                scenario += 1 << 4;
                // Bit 5 is only ever set together with bit 4.
                if (_restartIfNak)
                    scenario += 1 << 5;
            }
            if (_sendEndPowerTransfer)
            {
                scenario += 1 << 6;
                // The cast matters because C# masks an int shift count to five bits, so an int
                // shifted by 32 would stay in bits 0 to 7 and clash with the flags. As a ulong,
                // code 0x05 becomes 0x500000000.
                scenario += ((ulong)_error) << 32;
                // Bit 7, the phase jump, is only set together with bit 6.
                if (_endPowerTransferJump)
                    scenario += 1 << 7;
            }
            // ForceSendFod sets bit 10 and SendFod sets bit 9, each tested on its own.
            if (_forceSendFod)
                scenario += 1 << 10;
            if (_sendFod)
                scenario += 1 << 9;
            if (_sendWpid)
                scenario += 1 << 12;

            // The direct cast relies on the same interface type that Exists checks for.
            MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice rqi = (MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiRqi);
            // The phase argument tells the device which scenario the word configures; the ping
            // command sends its own word with EQiPowerTransferPhase.Ping.
            rqi.SelectScenario(MPSDK.Protocol.RQiMobileDevice.EQiPowerTransferPhase.Negotiation, scenario);
        }

        #endregion
    }
}
