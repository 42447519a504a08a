using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard.PHcp;

namespace LanraRa.ScriptCommand.RLlc
{
    /// <summary>
    /// Script command that builds one host controller packet, either from its separate fields or
    /// from a whole hex frame, and sends it over the link layer. _hcp is the working model. The
    /// field setters write into it and then regenerate _frame, and the Frame setter parses a frame
    /// back into the fields.
    /// </summary>
    public class CRLlcSendHcp : CRAbstractProtocolCommand, ICommonHcp
    {
        #region Fields
        private readonly string[] _arborescence = new string[] 
                                                {
                                                     "LLC", 
                                                     "Send",
                                                     "HCP"
                                                 };
        private CHcp _hcp = new CHcp();
        private string _hcpLibrary = string.Empty;
        private int _cb;
        private string _pId;

        private string _type;

        private string _ins;

        /// <summary>
        /// Written only by the HexMsgSize setter. The getter works the size out from _hexMsg
        /// instead.
        /// </summary>
        private int _hexMsgSize;
        private string _hexMsg;
        private string _frame;
        private string _protocol = ELlcProtocol.SHDLC.ToString();
        #endregion

        #region Properties
        /// <summary>
        /// CB byte
        /// </summary>
        [XmlElement]
        public int CB
        {
            get
            {
                return _cb;
            }

            set
            {
                // An unchanged value is ignored, so the frame is not rebuilt and no change event
                // is raised.
                if (value != _cb)
                {
                    _cb = value;
                    // Only the low 8 bits are kept, so 0x1C5 is stored as 0xC5, while _cb keeps
                    // the full int.
                    _hcp.CB = (byte)value;
                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Pipe identifier in hexadecimal
        /// </summary>
        [XmlElement]
        public string PID
        {
            get
            {
                return _pId;
            }

            set
            {
                if (value != _pId)
                {
                    // An empty string is stored as "0", so HexToByte always receives a value.
                    _pId = value != string.Empty ? value : "0";
                    _hcp.PipeId = CHexTools.HexToByte(_pId);
                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Type of the HCP message
        /// </summary>
        [XmlElement]
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                if (value != _type)
                {
                    // An empty string falls back to COMMAND. A name that matches none of the three
                    // types leaves _hcp.Type as NONE, and _type keeps the text as entered.
                    _type = value != string.Empty ? value : CHcp.EType.COMMAND.ToString();

                    _hcp.Type = CHcp.EType.NONE;

                    if (_type == CHcp.EType.COMMAND.ToString()) _hcp.Type = CHcp.EType.COMMAND;
                    if (_type == CHcp.EType.EVENT.ToString()) _hcp.Type = CHcp.EType.EVENT;
                    if (_type == CHcp.EType.RESPONSE.ToString()) _hcp.Type = CHcp.EType.RESPONSE;

                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// INS  byte in hexadecimal
        /// </summary>
        [XmlElement]
        public string Ins
        {
            get
            {
                return _ins;
            }

            set
            {
                if (value != _ins)
                {
                    // As for PID, an empty string becomes "0" before it is parsed into a byte.
                    _ins = value != string.Empty ? value : "0";
                    _hcp.Ins = CHexTools.HexToByte(_ins);
                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the size in bytes of the hexadecimal message
        /// </summary>
        [XmlElement]
        public int HexMsgSize
        {
            get
            {
                // Worked out from the current message, so a size read from XML has no effect on
                // what this returns.
                return _hexMsg != null ? _hexMsg.Length / 2 : 0;
            }

            set
            {
                _hexMsgSize = value;
            }
        }

        /// <summary>
        /// Message to be send in hexadecimal
        /// </summary>
        [XmlElement]
        public string HexMsg
        {
            get
            {
                return _hexMsg;
            }

            set
            {
                _hexMsg = value;
                if (value == null)
                {
                    _hcp.Message = null;
                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                    return;
                }
                // A message of odd length is stored as text but does not reach _hcp, so the frame
                // and _hcp keep the last message that had an even length.
                if (value.Length % 2 == 0)
                {
                    _hcp.Message = CHexTools.ConvertHexStringToBytes(value);
                    _frame = CHexTools.ConvertBytesToHexString(_hcp.Frame);
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Whole HCP frame in hexadecimal
        /// </summary>
        [XmlElement]
        public string Frame
        {
            get
            {
                return _frame;
            }

            set
            {
                // The text is stored even when it is not parsed, so an odd-length or null frame is
                // shown as entered while the fields keep their earlier values.
                _frame = value;

                if (value != null && value.Length % 2 == 0)
                {
                    try
                    {
                        _hcp.Frame = CHexTools.ConvertHexStringToBytes(value);
                        FrameError = null;
                    }
                    catch (CMPException ex)
                    {
                        FrameError = ex.Message;
                        // When parsing fails, the model is reset to a new CHcp, and the fields
                        // below are refilled from that empty model.
                        _hcp = new CHcp();
                    }
                    // The fields are assigned directly, not through the setters, so the setters do
                    // not rebuild _frame and overwrite the text that was just entered.
                    _cb = _hcp.CB;
                    _pId = CHexTools.ByteToHex(_hcp.PipeId);

                    _type = CHcp.EType.NONE.ToString();

                    if (_hcp.Type == CHcp.EType.COMMAND) _type = CHcp.EType.COMMAND.ToString();
                    if (_hcp.Type == CHcp.EType.EVENT) _type = CHcp.EType.EVENT.ToString();
                    if (_hcp.Type == CHcp.EType.RESPONSE) _type = CHcp.EType.RESPONSE.ToString();

                    _ins = CHexTools.ByteToHex(_hcp.Ins);
                    // A frame with no message clears _hexMsg.
                    _hexMsg = _hcp.Message != null
                        ? CHexTools.ConvertBytesToHexString(_hcp.Message)
                        : null;

                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Get the hcp library name
        /// </summary>
        [XmlIgnore]
        public string HcpLibrary
        {
            get
            {
                // Filled on first read from the session-wide name, or from the library default
                // when that name is empty.
                if (_hcpLibrary == string.Empty)
                {
                    _hcpLibrary = CPersistentContext.HcpLibraryName != string.Empty
                        ? CPersistentContext.HcpLibraryName
                        : CHcpLibrary.GetDefaultHcpLibraryFilename();
                }
                return _hcpLibrary;
            }

            set
            {
                _hcpLibrary = value;
                // Save it to libraryName session persistent cache
                CPersistentContext.HcpLibraryName = _hcpLibrary;
            }
        }

        /// <summary>
        /// Protocol : SHLDC to send IFrame, CLT to send CLT frame, RAW to send RAW SWP frame
        /// </summary>
        [XmlElement]
        public string Protocol
        {
            get
            {
                return _protocol;
            }

            set
            {
                _protocol = value;
            }
        }

        /// <summary>
        /// Hold an eventual frame error
        /// </summary>
        public string FrameError { get; set; }
        #endregion

        #region Command properties

        /// <summary>
        /// Gets the default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "LLC" + ":" + "Send HCP";
            }
        }

        /// <summary>
        /// Gets the In parameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var Builder = new StringBuilder();

                // _protocolName comes from the base class and is used here only to label the text.
                // Protocol is what selects the link layer that is sent on.
                if (!string.IsNullOrEmpty(_protocolName))
                {
                    Builder.Append(_protocolName + ": ");
                }

                Builder.Append(_hcp.ToString("-"));
                return Builder.ToString();
            }
        }

        /// <summary>
        /// Gets the output parameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RLlc) as IRLlc;
            return protocol != null;
        }

        /// <summary>
        /// Gets the tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Send a HCI frame.";
            }
        }

        /// <summary>
        /// Gets the description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Send a Host Controller Packet using LLC protocol layer. " +
                       "Write a SHDLC frame into the transmission buffer. " +
                       "The SHDLC driver is in charge of the data flow control\nmanagement. The SWP driver is in charge of the data integrity.";
            }
        }

        /// <summary>
        /// Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion Command properties

        #region Command methods

        /// <summary>
        /// Return a list of properties that can be configured by user
        /// </summary>
        /// <returns>List of parameters</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>()
                       {
                           new CustomPropertyField(BuildInterface(),this)
                       };
        }

        private IParameterViewModel BuildInterface()
        {
            return new HcpLibraryViewModel(this);
        }

        /// <summary>
        /// Clone the command exactly
        /// </summary>
        /// <returns>The builded clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var nCommand = new CRLlcSendHcp()
                           {
                               Name = Name,
                               ExpectedReturnCode = ExpectedReturnCode,
                               Frame = _frame,
                               Protocol = Protocol,        // ProtocolName is not used in this driver it's only used for the description
                               ProtocolName = _protocolName
                           };

            return nCommand;
        }


        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="coupler">The MPCom coupler</param>
        /// <param name="args">In and Out parameter of the script</param>
        /// <param name="parent">Parent interface</param>
        /// <exception cref="CHexaFormatException">Occurs when to bytes are wrong (ex: hexa = 1FF)</exception>
        /// <exception cref="CTransportException">Occurs when an MPCom error occurs</exception>
        /// <exception cref="CFunctionFailedException">Occurs when a MPCom or MP driver error occurs</exception>
        /// <exception cref="CHcpCorruptedFrameException">Occurs when the Hcp bytes are not correctly formated</exception>
        /// <exception cref="CStatusException">Occurs when the Status bytes of the response frame are different of 0x90 0x00</exception>
        /// <exception cref="CInvalidParameterException">Occurs when the class is badly configured or any received parameters are incorrects</exception>
        /// <exception cref="CMemoryErrorException">Occurs when the returned byte array length is too small</exception>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var rLlc = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.RLlc);
            // A null message is sent as an empty byte array.
            var msg = new byte[0];

            // Message
            if (_hexMsg != null)
            {
                // The message is parsed again from _hexMsg, not taken from _hcp. If _hexMsg has
                // odd length, it can differ from what Frame shows.
                msg = CHexTools.ConvertHexStringToBytes(_hexMsg);
            }

            var types = System.Enum.GetValues(typeof(ELlcProtocol));
            // An unknown protocol name falls back to the enum default value, the same as in
            // CRLlcSendFrames.
            var protocol = (from ELlcProtocol d in types.OfType<ELlcProtocol>().ToList() where ((object)d).ToString().Equals(_protocol) select d).FirstOrDefault();

            // A new packet is built from the current header fields, so a stale _hcp.Message is
            // never sent.
            rLlc.SendFrame(protocol, new CHcp(_hcp.CB, _hcp.PipeId, _hcp.Type, _hcp.Ins, msg));
        }
        #endregion Command methods
    }
}
