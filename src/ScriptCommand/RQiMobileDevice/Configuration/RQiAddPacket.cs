/*
 * Configures an emulated Qi power receiver to insert one extra packet into a chosen power-transfer
 * phase. The command stores the phase, a hex packet, its byte count, a retransmission period, a
 * retransmission limit and an expected reply as XML-serialized properties. GetProperties builds
 * the editor fields and keeps three of them, so the Phase and ExpectedAnswer setters can enable or
 * disable them when the choices change. ExecuteNative decodes the hex text into a frame of
 * PacketSize bytes and passes it, with the other values, to the device's AdditionalPacket call.
 * Every setter raises OnUserInterfaceDescriptionChanged, but only when the value actually differs.
 */
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using MPModel.Conversions;
    using MPModel.Tools.Enums;
    using LanraRa.Resources.Collections;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK.Protocol.RQiMobileDevice;
    using MPSDK.SmartCard;

    public class RQiAddPacket : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Menu path under which the command is listed, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Additional Packet" };
        /// <summary>
        /// Converters that turn enum values into combo box display text; any value whose text comes
        /// back null or empty is left out of the choices.
        /// </summary>
        private readonly EnumTypeConverter _phaseTypeConverter = new EnumTypeConverter(typeof(EQiPowerTransferPhase));
        private readonly EnumTypeConverter _replyTypeConverter = new EnumTypeConverter(typeof(EQiReplyTypes));
        /// <summary>
        /// Ping matches the DefaultValue given to the phase combo box in GetProperties.
        /// </summary>
        private EQiPowerTransferPhase _phase = EQiPowerTransferPhase.Ping;
        /// <summary>
        /// Hexadecimal text, two characters per byte; its length drives _packetSize whenever Packet
        /// is assigned.
        /// </summary>
        private string _packet;
        /// <summary>
        /// Byte count written into the frame; derived from Packet but also serialized and settable
        /// on its own.
        /// </summary>
        private int _packetSize;
        private int _delay;
        private int _maxSend;
        private EQiReplyTypes _expectedAnswer;
        /// <summary>
        /// Editor fields kept so setters can toggle Enable; they stay null until GetProperties
        /// runs, which is why every setter checks them first.
        /// </summary>
        private NumericUpDownField _delayField;
        private NumericUpDownField _maxSendField;
        private ComboBoxPropertyField _replyField;

        #endregion Fields

        #region Properties

        [XmlElement]
        public EQiPowerTransferPhase Phase
        {
            get
            {
                return _phase;
            }
            set
            {
                // Equal values return early, so no redundant UI change notification is raised.
                if (_phase != value)
                {
                    _phase = value;
                    if (_delayField != null)
                    {
                        // The retransmission period is editable only for the Power phase, the same
                        // rule used when the field is created.
                        _delayField.Enable = _phase == EQiPowerTransferPhase.Power;
                    }
                    if (_maxSendField != null)
                    {
                        // Max retransmission is editable only when the phase is Configuration and
                        // the expected answer is NAK; the ExpectedAnswer setter and GetProperties
                        // repeat this rule, so all three must change together.
                        _maxSendField.Enable = (_phase == EQiPowerTransferPhase.Configuration) && (_expectedAnswer == EQiReplyTypes.NAK);
                    }
                    if (_replyField != null)
                    {
                        // An expected answer applies only to the Configuration phase.
                        _replyField.Enable = (_phase == EQiPowerTransferPhase.Configuration);
                    }
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Packet
        {
            get
            {
                return _packet;
            }
            set
            {
                if (_packet != value)
                {
                    _packet = value;
                    if (_packet != null)
                    {
                        // Integer division gives the byte count, e.g. "A1B2C3" gives 3 and an odd
                        // length such as "ABC" gives 1; any earlier PacketSize value is
                        // overwritten.
                        _packetSize = _packet.Length / 2;
                    }
                    else
                    {
                        // A null packet resets the size to zero so InParameter and ExecuteNative
                        // see no bytes to write.
                        _packetSize = 0;
                    }
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int PacketSize
        {
            get
            {
                return _packetSize;
            }
            set
            {
                // Setting this after Packet overrides the size derived from the hex text;
                // CloneWithSameArgs relies on that order.
                if (_packetSize != value)
                {
                    _packetSize = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Delay
        {
            get
            {
                return _delay;
            }
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int MaxSend
        {
            get
            {
                return _maxSend;
            }
            set
            {
                if (_maxSend != value)
                {
                    _maxSend = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EQiReplyTypes ExpectedAnswer
        {
            get
            {
                return _expectedAnswer;
            }
            set
            {
                if (_expectedAnswer != value)
                {
                    _expectedAnswer = value;
                    if (_maxSendField != null)
                    {
                        _maxSendField.Enable = (_phase == EQiPowerTransferPhase.Configuration) && (_expectedAnswer == EQiReplyTypes.NAK);
                    }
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
                // Produces "Qi Power Receiver Emulation:Additional Packet".
                return "Qi".Trim() + " Power Receiver Emulation:Additional Packet";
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
                // Without a packet the displayed input parameter is empty.
                if (_packet != null)
                {
                    CFrame frame = new CFrame();
                    // The decoded bytes are written at offset zero with a count of _packetSize,
                    // then the frame is formatted with single spaces between items.
                    frame.WriteData(0, CHexTools.ConvertHexStringToBytes(_packet), System.Convert.ToInt32(_packetSize));
                    return frame.ToString(" ");
                }
                else
                {
                    return string.Empty;
                }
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
            // Combo box bound to Phase through the expression, so edits go through the setter
            // above and its Enable updates.
            ComboBoxPropertyField phaseField = new ComboBoxPropertyField("Phase", "Phase where packet should be sent",
                                                 PropertyParameters.PropertyHelper<RQiAddPacket>.GetProperty(t => t.Phase),
                                                 this);
            {
                Dictionary<string, object> phases = new Dictionary<string, object>();
                // Choices are filled only when a coupler is present and exposes the Qi mobile
                // device interface; otherwise the field gets an empty dictionary.
                if (CScriptPlugin.Coupler != null)
                {
                    IRQiMobileDevice interf = CScriptPlugin.Coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice) as IRQiMobileDevice;
                    if (interf != null)
                    {
                        foreach (EQiPowerTransferPhase phase in System.Enum.GetValues(typeof(EQiPowerTransferPhase)))
                        {
                            // None is never offered as a phase.
                            if (phase == EQiPowerTransferPhase.None)
                            {
                                continue;
                            }
                            string displayed = _phaseTypeConverter.ConvertToString(phase);
                            if (!string.IsNullOrEmpty(displayed))
                            {
                                // Display text is the key, so Dictionary.Add throws
                                // ArgumentException if two phases convert to the same text.
                                phases.Add(displayed, phase);
                            }
                        }
                    }
                }
                phaseField.PossibleValues = phases;
            }
            phaseField.DefaultValue = EQiPowerTransferPhase.Ping;

            // Hex text box bound to Packet, so edits recompute PacketSize in the setter.
            StringTextBoxPropertyField packetField = new StringTextBoxPropertyField("Packet", "Hexadecimal data.", PropertyParameters.PropertyHelper<RQiAddPacket>.GetProperty(t => t.Packet), PropertyParameters.FieldType.HexaStringTextBoxWithByteCount,
                512, 0,
                this);

            // Retransmission period in microseconds, range 0 to int.MaxValue; its initial Enable
            // follows the current phase, matching the Phase setter.
            _delayField = new NumericUpDownField("Period", "Packet retransmission period",
                PropertyParameters.PropertyHelper<RQiAddPacket>.GetProperty(t => t.Delay), PropertyParameters.FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Microsecond, Enable = (_phase == EQiPowerTransferPhase.Power) };
            _replyField = new ComboBoxPropertyField("Expected Answer", "Expected message type in response to transmitted packet",
                                                 PropertyParameters.PropertyHelper<RQiAddPacket>.GetProperty(t => t.ExpectedAnswer),
                                                 this);
            {
                Dictionary<string, object> replies = new Dictionary<string, object>();
                if (CScriptPlugin.Coupler != null)
                {
                    IRQiMobileDevice interf = CScriptPlugin.Coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice) as IRQiMobileDevice;
                    if (interf != null)
                    {
                        // Unlike the phase list, None is not filtered here and is also the default
                        // choice.
                        foreach (EQiReplyTypes reply in System.Enum.GetValues(typeof(EQiReplyTypes)))
                        {
                            string displayed = _replyTypeConverter.ConvertToString(reply);
                            if (!string.IsNullOrEmpty(displayed))
                            {
                                replies.Add(displayed, reply);
                            }
                        }
                    }
                }
                _replyField.PossibleValues = replies;
            }
            _replyField.DefaultValue = EQiReplyTypes.None;
            // Initial state must match the rule applied in the Phase setter.
            _replyField.Enable = (_phase == EQiPowerTransferPhase.Configuration);
            // Initial Enable follows the same Configuration-and-NAK rule as the two setters.
            _maxSendField = new NumericUpDownField("Max. retransmission", "Maximum number of packet retransmissions",
                PropertyParameters.PropertyHelper<RQiAddPacket>.GetProperty(t => t.MaxSend), PropertyParameters.FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Microsecond, Enable = (_phase == EQiPowerTransferPhase.Configuration) && (_expectedAnswer == EQiReplyTypes.NAK) };
            return new List<PropertyParameters.PropertyField>()
            {
                phaseField,
                packetField,
                _delayField,
                _replyField,
                _maxSendField,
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
                return "Insert an additional packet into specified phase";
            }
        }

        ///<summary>
        /// Command help text
        ///</summary>
        public override string DescriptionText
        {
            get
            {
                return "Insert an additional packet into specified phase.\nThis command should be called before starting the charging loop";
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
            // Initializers run in order: Packet recomputes the size, then PacketSize restores the
            // source value, so the clone ends with the same byte count. The clone has no editor
            // fields yet, so its setters toggle nothing.
            RQiAddPacket result = new RQiAddPacket()
            {
                ExpectedReturnCode = this.ExpectedReturnCode,
                Name = this.Name,
                Phase = this._phase,
                Packet = this._packet,
                PacketSize = this._packetSize,
                Delay = this._delay,
                MaxSend = this._maxSend,
                ExpectedAnswer = this._expectedAnswer,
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
            // The base execution runs before anything is sent to the device.
            base.ExecuteNative(coupler, args, parent);
            // A direct cast: an interface of another type throws InvalidCastException, and a null
            // result fails at the call below; Exists is what keeps the command off couplers
            // without this interface.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.QiMobileDevice);
            byte[] buffer = CHexTools.ConvertHexStringToBytes(_packet);
            CFrame frame = new CFrame();
            frame.WriteData(0, buffer, _packetSize);
            // The period is cast to uint, and the editor range of 0 to int.MaxValue keeps it
            // non-negative.
            interf.AdditionalPacket(_phase, frame, (uint)_delay, MaxSend, _expectedAnswer);
        }
        #endregion IScriptCommand Members
    }
}
