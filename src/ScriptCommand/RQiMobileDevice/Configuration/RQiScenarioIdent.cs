/*
 * Selects which packets the emulated Qi receiver sends during the identification and configuration
 * phases. Five XML-serialized checkboxes are packed into a bit mask that ExecuteNative passes to
 * SelectScenario for the Identification phase. GetProperties binds one editor field to each
 * property and keeps the "all phases" field, so the SendIdent setter can enable it only while
 * sending the identification packet is on. Every setter raises OnUserInterfaceDescriptionChanged
 * only when the value changes.
 */
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using MPModel.Tools.Enums;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using MPSDK.Protocol.RQiMobileDevice;
    using LanraRa.ScriptCommand.PropertyParameters;

    public class RQiScenarioIdent : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Menu path returned by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Ident. & Config. Scenario" };
        /// <summary>
        /// With only SendIdent and SendConfig on by default, the default scenario mask is 2 + 16 =
        /// 18.
        /// </summary>
        private bool _sendIdent = true;
        private bool _forceSendIdent;
        private bool _sendExtIdent;
        private bool _sendCtrlHoldOff;
        private bool _sendConfig = true;
        /// <summary>
        /// Kept so the SendIdent setter can toggle it; null until GetProperties runs.
        /// </summary>
        private CheckBoxPropertyField _forceSendIdentField;

        #endregion Fields

        #region Properties

        [XmlElement]
        public bool SendIdent
        {
            get
            {
                return _sendIdent;
            }
            set
            {
                if (_sendIdent != value)
                {
                    _sendIdent = value;
                    if (_forceSendIdentField != null)
                    {
                        // Forcing the identification packet from all phases only makes sense while
                        // it is sent at all, which matches how ExecuteNative ignores the force
                        // flag when SendIdent is false.
                        _forceSendIdentField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool ForceSendIdent
        {
            get
            {
                return _forceSendIdent;
            }
            set
            {
                if (_forceSendIdent != value)
                {
                    _forceSendIdent = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendExtIdent
        {
            get
            {
                return _sendExtIdent;
            }
            set
            {
                if (_sendExtIdent != value)
                {
                    _sendExtIdent = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendCtrlHoldOff
        {
            get
            {
                return _sendCtrlHoldOff;
            }
            set
            {
                if (_sendCtrlHoldOff != value)
                {
                    _sendCtrlHoldOff = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendConfig
        {
            get
            {
                return _sendConfig;
            }
            set
            {
                if (_sendConfig != value)
                {
                    _sendConfig = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        #endregion Properties

        #region IScriptCommand Members

        ///<summary>
        /// Default command name
        ///</summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Produces "Qi Power Receiver Emulation:Ident. & Config. Scenario".
                return "Qi".Trim() + " Power Receiver Emulation:Ident. & Config. Scenario";
            }
        }

        ///<summary>
        /// Input parameter
        ///</summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        ///<summary>
        /// Output parameter
        ///</summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        ///<summary>
        /// Return properties
        ///</summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            CheckBoxPropertyField sendIdent = new CheckBoxPropertyField("Send Ident. pck from Ping Phase", "Send Identification Packet when coming from Ping Phase", PropertyParameters.PropertyHelper<RQiScenarioIdent>.GetProperty(t => t.SendIdent),
                this, this);
            // Initial Enable follows the current SendIdent value, the same rule the setter applies
            // later.
            _forceSendIdentField = new CheckBoxPropertyField("Send Ident. pck from all phases", "Send Identification Packet when coming from other phases", PropertyParameters.PropertyHelper<RQiScenarioIdent>.GetProperty(t => t.ForceSendIdent),
                this, this) { Enable = _sendIdent };
            CheckBoxPropertyField sendExtIdentField = new CheckBoxPropertyField("Send Ext. Ident. pck", "Send Extended Identification Packet", PropertyParameters.PropertyHelper<RQiScenarioIdent>.GetProperty(t => t.SendExtIdent),
                this, this);
            CheckBoxPropertyField sendCtrlHoldOffField = new CheckBoxPropertyField("Send Ctrl Hold-off pck", "Send Control Hold-off Packet (value will depend on Tdelay timing)", PropertyParameters.PropertyHelper<RQiScenarioIdent>.GetProperty(t => t.SendCtrlHoldOff),
                this, this);
            CheckBoxPropertyField sendConfigField = new CheckBoxPropertyField("Send Configuration pck", "Send Configuration Packet", PropertyParameters.PropertyHelper<RQiScenarioIdent>.GetProperty(t => t.SendConfig),
                this, this);
            // All five checkboxes are returned, each bound to its property through the expression,
            // so edits go through the setters.
            return new List<PropertyParameters.PropertyField>()
            {
                sendIdent,
                _forceSendIdentField,
                sendExtIdentField,
                sendCtrlHoldOffField,
                sendConfigField,
            };
        }

        /////<summary>
        ///// Command should only appear when the device is connected
        /////</summary>
        /////<param name="coupler">Coupler with which command should appear</param>
        /////<returns><c>True</c> if device is connected</returns>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // A null coupler hides the command; otherwise it is listed only when the coupler
            // offers the Qi mobile device interface.
            if (coupler == null)
            {
                return false;
            }
            IRQiMobileDevice interf = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice) as IRQiMobileDevice;
            return interf != null;
        }

        ///<summary>
        /// Command ToolTip
        ///</summary>
        public override string ToolTipText
        {
            get
            {
                return "Set Power Charging scenario during Identifiation & Configuration Phases";
            }
        }

        ///<summary>
        /// Command help text
        ///</summary>
        public override string DescriptionText
        {
            get
            {
                return "Set Power Charging scenario during Identifiation & Configuration Phases.\nThis command should be called before starting the charging loop";
            }
        }

        ///<summary>
        /// Location where the command will appear into the command list
        ///</summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        ///<summary>
        /// Create a new instance of this command.
        ///</summary>
        ///<returns>A new instance of this command with same member values.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone has no editor fields yet, so the SendIdent setter toggles nothing and the
            // order of initializers does not affect the copied values.
            RQiScenarioIdent result = new RQiScenarioIdent()
            {
                ExpectedReturnCode = this.ExpectedReturnCode,
                Name = this.Name,
                SendIdent = this._sendIdent,
                ForceSendIdent = this._forceSendIdent,
                SendExtIdent = this._sendExtIdent,
                SendCtrlHoldOff = this._sendCtrlHoldOff,
                SendConfig = this._sendConfig,
            };
            return result;
        }

        /// <summary>
        /// Execute command
        /// </summary>
        /// <param name="coupler">Coupler with which Execution should happen</param>
        /// <param name="args">Execution arguments</param>
        /// <param name="parent">Native command parent.</param>
        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base execution runs before the scenario is sent.
            base.ExecuteNative(coupler, args, parent);
            // Each flag adds a distinct power of two, so the sum equals a bitwise OR and stays
            // within 0 to 31: 1 forces the identification packet from all phases, 2 sends it from
            // Ping, 4 is extended identification, 8 is control hold-off, and 16 is configuration.
            // For example, SendIdent, ForceSendIdent and SendConfig give 2 + 1 + 16 = 19.
            ulong scenario = 0;
            if (_sendIdent)
            {
                scenario += 2;
                // Nested, so a set force flag adds nothing unless SendIdent is also set;
                // ForceSendIdent alone gives 0 for these two bits.
                if (_forceSendIdent)
                {
                    scenario += 1;
                }
            }
            if (_sendExtIdent)
            {
                scenario += 4;
            }
            if (_sendCtrlHoldOff)
            {
                scenario += 8;
            }
            if (_sendConfig)
            {
                scenario += 16;
            }
            // A direct cast: a coupler without this interface fails here or at the next call;
            // Exists keeps the command away from such couplers.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice);
            // The whole identification and configuration scenario is sent under the Identification
            // phase value.
            interf.SelectScenario(EQiPowerTransferPhase.Identification, scenario);
        }
        #endregion IScriptCommand Members
    }
}
