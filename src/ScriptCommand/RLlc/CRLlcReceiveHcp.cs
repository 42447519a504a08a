/*
 * Waits for an HCP frame over LLC and optionally compares it with an expected frame, which is
 * edited as separate HCP fields. A private CHcp object is the shared model. The CB, PID, Type, Ins
 * and HexMsg setters push their values into it and regenerate the hex m_frame from CHcp.Frame. The
 * Frame setter works the other way, parsing hex into the CHcp and refreshing the backing values of
 * those fields. ExecuteNative sets the SHDLC receive timeout, receives with the chosen
 * ELlcProtocol, logs the frame, and throws COMPARE_ERROR when expected data is enabled and the
 * frame does not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanraRa.BusinessObjects;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPModel.Conversions;
using MPModel.Exceptions;
using MPModel.Enums;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;

using MPSDK.SmartCard.PHcp;
using System.Xml.Serialization;


namespace LanraRa.ScriptCommand.RLlc
{
    /// <summary>
    /// Class used for receiving HCP frame
    /// </summary>
    public class CRLlcReceiveHcp : CRAbstractProtocolCommand, ICommonHcp
    {
        #region Members

        /// <summary>
        /// Grouping path for the command, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] m_arborescence = { "LLC", "Receive", "HCP" };

        /// <summary>
        /// Gates both the OutParameter summary and the comparison in ExecuteNative.
        /// </summary>
        private bool m_EnableExpectedData;
        /// <summary>
        /// Hex text of the expected frame; the field setters regenerate it from m_hcp, and the
        /// Frame setter stores it as entered.
        /// </summary>
        private string m_frame;
        /// <summary>
        /// Replaced by a fresh CHcp when the Frame setter fails to parse, discarding earlier field
        /// values.
        /// </summary>
        private CHcp m_hcp = new CHcp();

        private int m_CB;
        private string _hcpLibrary = string.Empty;
        private string _hexMsg;
        private int _hexMsgSize;
        private string _ins;
        private string _pId;
        private string _type;
        private string _protocol = ELlcProtocol.SHDLC.ToString();

        #endregion


        #region Properties

        [XmlElement]
        public bool EnableExpectedData
        {
            get { return m_EnableExpectedData; }
            set
            {
                // Equal values are ignored, so reassigning the same value raises no description
                // change.
                if (value != m_EnableExpectedData)
                {
                    m_EnableExpectedData = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int CB
        {
            get { return m_CB; }
            set
            {
                if (value != m_CB)
                {
                    m_CB = value;
                    // The byte cast keeps the low 8 bits in the default unchecked context, e.g.
                    // 511 becomes 255, while m_CB keeps the full int.
                    m_hcp.CB = (byte) value;

                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);
                    
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string PID
        {
            get { return _pId; }
            set
            {
                if (value != _pId)
                {
                    // An empty string is stored as "0" before being parsed as hex into the pipe
                    // id.
                    _pId = (value != string.Empty) ? value : "0";
                    m_hcp.PipeId = CHexTools.HexToByte(_pId);

                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Type
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    // Empty falls back to Command; text matching none of Command, Event or Resp
                    // leaves the model at Unknown, while _type keeps the text as given.
                    _type = (value != string.Empty) ? value : CHcp.EType.Command.ToString();

                    m_hcp.Type = CHcp.EType.Unknown;
                    if (_type == CHcp.EType.Command.ToString())
                    {
                        m_hcp.Type = CHcp.EType.Command;
                    }
                    if (_type == CHcp.EType.Event.ToString())
                    {
                        m_hcp.Type = CHcp.EType.Event;
                    }
                    if (_type == CHcp.EType.Resp.ToString())
                    {
                        m_hcp.Type = CHcp.EType.Resp;
                    }

                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Ins
        {
            get { return _ins; }
            set
            {
                if (value != _ins)
                {
                    // An empty string is stored as "0" before being parsed as hex into the
                    // instruction byte.
                    _ins = (value != string.Empty) ? value : "0";
                    m_hcp.Ins = CHexTools.HexToByte(_ins);

                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int HexMsgSize
        {
            // Derived from the hex text at two characters per byte, e.g. "A0B1C2" gives 3; the
            // value given to the setter is kept separately and not returned here.
            get
            {
                if (_hexMsg != null)
                {
                    return _hexMsg.Length / 2;
                }

                return 0;
            }
            set 
            {
                _hexMsgSize = value;
            }
        }

        [XmlElement]
        public string HexMsg
        {
            get { return _hexMsg; }
            set
            {
                _hexMsg = value;

                // Null clears the model's message and regenerates the frame without it.
                if (value  == null)
                {
                    m_hcp.Message = null;
                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                    return;
                }

                // An odd-length string is kept in _hexMsg but not pushed into the model, so
                // m_frame keeps the previous message bytes and no change is raised.
                if (value.Length % 2 == 0)
                {
                    
                    m_hcp.Message = CHexTools.ConvertHexStringToBytes(value);

                    m_frame = CHexTools.ConvertBytesToHexString(m_hcp.Frame);

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string Frame
        {
            get
            {
                return m_frame;
            }
            set
            {
                // Stored first, so null or odd-length text is kept as typed, with no parsing and
                // no field refresh.
                m_frame = value;

                if (value != null && (value.Length % 2) == 0)
                {
                    try
                    {
                        // A failed parse keeps the message in FrameError and resets the model, so
                        // the fields read below take that new CHcp's values.
                        m_hcp.Frame = CHexTools.ConvertHexStringToBytes(value);
                        FrameError = null;
                    }
                    catch (CMPException ex)
                    {
                        FrameError = ex.Message;
                        m_hcp = new CHcp();
                    }

                    #region Retreive Fields

                    // Backing fields are written directly instead of through the setters, so
                    // m_frame is not regenerated and stays exactly as entered.
                    m_CB = m_hcp.CB;
                    _pId = CHexTools.ByteToHex(m_hcp.PipeId);

                    _type = CHcp.EType.Unknown.ToString();
                    if (m_hcp.Type == CHcp.EType.Command)
                    {
                        _type = CHcp.EType.Command.ToString();
                    }
                    if (m_hcp.Type == CHcp.EType.Event)
                    {
                        _type = CHcp.EType.Event.ToString();
                    }
                    if (m_hcp.Type == CHcp.EType.Resp)
                    {
                        _type = CHcp.EType.Resp.ToString();
                    }

                    _ins = CHexTools.ByteToHex(m_hcp.Ins);

                    // Message; a frame with no message clears it.
                    _hexMsg = m_hcp.Message != null
                        ? CHexTools.ConvertBytesToHexString(m_hcp.Message)
                        : null;

                    #endregion

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Null after a successful parse; otherwise the CMPException message from the last failed
        /// one.
        /// </summary>
        public string FrameError { get; set; }

        [XmlIgnore]
        public string HcpLibrary
        {
            get
            {
                // Empty falls back to the persisted library name, then to the default file name,
                // and the result is cached in _hcpLibrary.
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
                // Also written to CPersistentContext, so later reads of the persisted name, here
                // or elsewhere, see this value.
                _hcpLibrary = value;
                CPersistentContext.HcpLibraryName = _hcpLibrary;
            }
        }

        [XmlElement]
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        #endregion


        #region Override properties from CAbstractCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return (EProtocolName.RLlc + ":" + "Receive HCP").Trim(); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                var s = new StringBuilder();

                // The summary is just the base class's protocol name, or empty when it is not set.
                if (!String.IsNullOrEmpty(_protocolName))
                {
                    s.Append(_protocolName);
                }
                return s.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                StringBuilder frame = new StringBuilder();

                if (m_EnableExpectedData)
                {
                    // Renders the model, not m_frame, so after a failed parse this shows the reset
                    // CHcp.
                    frame.Append(m_hcp.ToString("-"));
                }
                return frame.ToString();
            }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC) as IRLlc;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Wait for a HCI frame."; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Wait for Host Controller Packet received using LLC protocol layer. " +
                    "Read a SHDLC frame from the reception buffer. The SHDLC driver is in charge of the data flow control" +
                    "\nmanagement. If no frame is available, the function will return a timeout error. The timeout value is defined by the" +
                    "\nLLC_CP_SHDLC_RX_TIMEOUT parameter." +
                    "The SWP driver is in charge of the data integrity.";
            }
        }

        public override string[] Arborescence
        {
            get 
            {
                return m_arborescence;
            }
        }

        #endregion
        
        
        #region Methods

        #region Methods public from CAbstractCommand

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField> 
            { 
                new CustomPropertyField(BuildInterface(), this)
            };
        }
        
        private IParameterViewModel BuildInterface()
        {
            return new HcpFrameViewModel(this);
        }

        #endregion

        #region Override methods from CAbstractCommand

        public override IScriptCommand CloneWithSameArgs()
        {
            // Among the HCP values only Frame is copied; for even-length text its setter parses it
            // again and rebuilds CB, PID, Type, Ins and HexMsg on the clone.
            var result = new CRLlcReceiveHcp
                         {
                                Name = Name,
                                ExpectedReturnCode = ExpectedReturnCode,
                                Frame = m_frame,
                                ProtocolName = _protocolName,
                                EnableExpectedData = m_EnableExpectedData,
                                Protocol = _protocol
                         };

            return result;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var prot = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC);
            // Only the SHDLC timeout is set, whichever protocol is selected below.
            prot.ShdlcRXTimeout = Timeout;

            #region Receive the frame

            Array protocolsValues = Enum.GetValues(typeof(ELlcProtocol));
            // Maps the stored name back to the enum; an unmatched name gives
            // default(ELlcProtocol), the value 0.
            ELlcProtocol protocol = protocolsValues.OfType<ELlcProtocol>().ToList().FirstOrDefault(d => (d.ToString().Equals(Protocol)));   

            CFrame frame = prot.ReceiveFrame(protocol);

            if (frame != null)
            {
                Result.AppendLine(frame.ToString("-"));
            }
            else
            {
                Result.AppendLine("No frame received");
            }

            // Comparison needs expected data enabled and a non-blank frame; otherwise the frame is
            // only logged. A frame that did not arrive fails the comparison.
            if (!string.IsNullOrWhiteSpace(m_frame) && m_EnableExpectedData)
            {
                if (frame == null || !CStringTools.EqualsWithChar(m_frame, frame.ToString(), "xX", true))
                {
                    throw new CMPException(EErrorCode.COMPARE_ERROR);
                }
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
