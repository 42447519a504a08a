/*
 * Selects which packets the emulated Qi receiver sends during the power transfer phase. Four
 * XML-serialized checkboxes are packed into a bit mask that ExecuteNative passes to SelectScenario
 * for the Power phase. GetProperties binds one editor field to each property and keeps the
 * EPT-on-NAK field, so the SendReceivedPowerModeResponse setter can enable it only while that
 * response is expected. Every setter raises OnUserInterfaceDescriptionChanged only when the value
 * changes.
 */
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using MPModel.Tools.Enums;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using MPSDK.Protocol.RQiMobileDevice;
    using LanraRa.ScriptCommand.PropertyParameters;

    public class RQiScenarioPower : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Menu path returned by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Power Transfer Scenario" };
        /// <summary>
        /// With the first three flags on by default, the default scenario mask is 1 + 2 + 4 = 7.
        /// </summary>
        private bool _sendControlError = true;
        private bool _sendReceivedPower = true;
        private bool _sendReceivedPowerModeResponse = true;
        private bool _sendEptIfNakOnReceivedPower;
        /// <summary>
        /// Kept so the SendReceivedPowerModeResponse setter can toggle it; null until GetProperties
        /// runs.
        /// </summary>
        private CheckBoxPropertyField _sendEptIfNakOnReceivedPowerField;

        #endregion Fields

        #region Properties

        [XmlElement]
        public bool SendControlError
        {
            get
            {
                return _sendControlError;
            }
            set
            {
                if (_sendControlError != value)
                {
                    _sendControlError = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendReceivedPower
        {
            get
            {
                return _sendReceivedPower;
            }
            set
            {
                if (_sendReceivedPower != value)
                {
                    _sendReceivedPower = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendReceivedPowerModeResponse
        {
            get
            {
                return _sendReceivedPowerModeResponse;
            }
            set
            {
                if (_sendReceivedPowerModeResponse != value)
                {
                    _sendReceivedPowerModeResponse = value;
                    if (_sendEptIfNakOnReceivedPowerField != null)
                    {
                        // The EPT-on-NAK option is editable only while a mode response is
                        // expected, the same rule used when the field is created.
                        _sendEptIfNakOnReceivedPowerField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool SendEptIfNakOnReceivedPower
        {
            get
            {
                return _sendEptIfNakOnReceivedPower;
            }
            set
            {
                if (_sendEptIfNakOnReceivedPower != value)
                {
                    _sendEptIfNakOnReceivedPower = value;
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
                // Produces "Qi Power Receiver Emulation:Power Transfer Scenario".
                return "Qi".Trim() + " Power Receiver Emulation:Power Transfer Scenario";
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
            CheckBoxPropertyField sendControlErrorField = new CheckBoxPropertyField("Send Control Error pck", "Send Control Error Packets", PropertyParameters.PropertyHelper<RQiScenarioPower>.GetProperty(t => t.SendControlError),
                this, this);
            CheckBoxPropertyField sendReceivedPowerField = new CheckBoxPropertyField("Send Received Power pck", "Send Received Power Packets", PropertyParameters.PropertyHelper<RQiScenarioPower>.GetProperty(t => t.SendReceivedPower),
                this, this);
            CheckBoxPropertyField sendReceivedPowerResponseField = new CheckBoxPropertyField("Expect response for 24 bits RP pck", "Expect response for Operation Mode on 24 bits Received Power packet", PropertyParameters.PropertyHelper<RQiScenarioPower>.GetProperty(t => t.SendReceivedPowerModeResponse),
                this, this);
            // Initial Enable follows the current SendReceivedPowerModeResponse value, matching the
            // setter.
            _sendEptIfNakOnReceivedPowerField = new CheckBoxPropertyField("Send EPT packet if NAK", "Send EPT packet (FOD meas) if NAK received", PropertyParameters.PropertyHelper<RQiScenarioPower>.GetProperty(t => t.SendEptIfNakOnReceivedPower), this, this) { Enable = _sendReceivedPowerModeResponse };
            // All four checkboxes are returned, each bound to its property through the expression,
            // so edits go through the setters.
            return new List<PropertyParameters.PropertyField>()
            {
                sendControlErrorField,
                sendReceivedPowerField,
                sendReceivedPowerResponseField,
                _sendEptIfNakOnReceivedPowerField,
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
                return "Set Power Charging scenario during Power Charging Phase";
            }
        }

        ///<summary>
        /// Command help text
        ///</summary>
        public override string DescriptionText
        {
            get
            {
                return "Set Power Charging scenario during Power Charging Phase.\nThis command should be called before starting the charging loop";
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
            // The clone has no editor fields yet, so the setters toggle nothing and each flag is
            // copied as is.
            RQiScenarioPower result = new RQiScenarioPower()
            {
                ExpectedReturnCode = this.ExpectedReturnCode,
                Name = this.Name,
                SendControlError = this._sendControlError,
                SendReceivedPower = this._sendReceivedPower,
                SendReceivedPowerModeResponse = this._sendReceivedPowerModeResponse,
                SendEptIfNakOnReceivedPower = this._sendEptIfNakOnReceivedPower,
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
            // Each flag adds a distinct power of two, so the sum equals a bitwise OR within 0 to
            // 15: 1 is control error, 2 is received power, 4 expects the mode response, and 8
            // sends EPT on NAK. For example, the defaults plus EPT-on-NAK give 1 + 2 + 4 + 8 = 15.
            ulong scenario = 0;
            if (_sendControlError)
            {
                scenario += 1;
            }
            if (_sendReceivedPower)
            {
                scenario += 2;
            }
            if (_sendReceivedPowerModeResponse)
            {
                scenario += 4;

            }
            // This bit is added whatever SendReceivedPowerModeResponse holds; the link between the
            // two exists only in the editor's Enable state.
            if (_sendEptIfNakOnReceivedPower)
            {
                scenario += 8;
            }
            // A direct cast: a coupler without this interface fails here or at the next call;
            // Exists keeps the command away from such couplers.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice);
            // The mask is sent under the Power phase value, separate from the Identification
            // scenario set by the other command.
            interf.SelectScenario(EQiPowerTransferPhase.Power, scenario);
        }
        #endregion IScriptCommand Members
    }
}
