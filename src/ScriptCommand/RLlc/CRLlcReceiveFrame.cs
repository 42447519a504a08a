/*
 * Waits for one LLC frame on the coupler's RLLC interface and optionally compares it with an
 * expected hex frame. The persisted Protocol string selects both which receive timeout is set from
 * Timeout and which ELlcProtocol value ReceiveFrame is called with. OutHexFrame and OutSize come
 * from the CSendCommand base and hold the expected frame: OutParameter renders them, and
 * ExecuteNative compares against them. GetProperties builds a protocol combo box from
 * ProtocolsList, plus a send-frame editor with its sent-frame part hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;

using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;

using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;

using System.Xml.Serialization;


namespace LanraRa.ScriptCommand.RLlc
{
    /// <summary>
    /// Class used for LLC frame.
    /// </summary>
    public class CRLlcReceiveFrame : CSendCommand, IScriptLlcCommand
    {
        #region Members

        /// <summary>
        /// Grouping path for the command, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "Receive", "Data" };
        /// <summary>
        /// Starts as every ELlcProtocol name; the ProtocolsList getter removes CLF and RAW from
        /// this same list in place.
        /// </summary>
        private readonly List<string> _protocolsList = new List<string>(Enum.GetNames(typeof(ELlcProtocol)));

        /// <summary>
        /// Stored as the enum name text, so it matches by exact, case-sensitive string comparison
        /// in ExecuteNative.
        /// </summary>
        private string _protocol = ELlcProtocol.SHDLC.ToString();

        #endregion


        #region Properties

        [XmlElement]
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        [XmlIgnore]
        public List<string> ProtocolsList
        {
            get
            {
                // Remove returns false when the name is already gone, so repeated reads leave the
                // list unchanged after the first.
                _protocolsList.Remove(ELlcProtocol.CLF.ToString());
                _protocolsList.Remove(ELlcProtocol.RAW.ToString());

                return _protocolsList;
            }
        }

        #endregion
        #region Override properties from CAbstractCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return (EProtocolName.RLlc + ":" + "Receive frame").Trim(); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string frame = string.Empty;
                return frame;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get 
            {
                if (OutHexFrame != null)
                {
                    var frame = new CFrame();
                    // Writes OutSize bytes of the converted expected hex at offset 0, then renders
                    // them dash-separated for the summary.
                    frame.WriteData(0, CHexTools.ConvertHexStringToBytes(OutHexFrame), OutSize);
                    return frame.ToString("-");
                }

                return string.Empty;
            }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC) as IRLlc;
            return protocol != null;
        }

        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Wait for a LLC frame."; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Wait for a frame received using LLC protocol layer." +
                    " Read a SHDLC frame from the reception buffer. The SHDLC driver is in charge of the data flow control" +
                    "\nmanagement. If no frame is available, th function will return a timeout error. The timeout value is defined by the" +
                    "\nLLC_CP_SHDLC_RX_TIMEOUT parameter." +
                    "The SWP driver is in charge of the data integrity.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion


        public override IEnumerable<PropertyField> GetProperties()
        {
            IEnumerable<string> collection = ProtocolsList;

            return new List<PropertyField>
                {
                    new ComboBoxPropertyField(
                        "Protocol",
                        "Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame, RAW to send/receive RAW SWP frame.",
                        PropertyHelper<CRLlcReceiveFrame>.GetProperty(t => t.Protocol), this)
                        {
                            // Maps each remaining name to its parsed enum value, so the combo box
                            // offers only the names left after ProtocolsList filtering.
                            PossibleValues = collection.ToDictionary(t => t, t => Enum.Parse(typeof(ELlcProtocol), t))
                        },
                    new CustomPropertyField(BuildInterface(), this)
                };
        }

        private IParameterViewModel BuildInterface()
        {
            // FrameSentVisible false hides the sent-frame part of the shared editor for this
            // receive command.
            return new SendFramePropertyViewModel(this, false)
                       {
                           FrameSentVisible = false
                       };
        }

        #region Override methods from CAbstractCommand

        public override IScriptCommand CloneWithSameArgs()
        {
            // The _protocol field is assigned directly, which the initializer may do inside the
            // class; this has the same effect as the plain Protocol setter.
            var result = new CRLlcReceiveFrame
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                OutHexFrame = OutHexFrame,
                OutSize = OutSize,
                _protocol = _protocol
            };


            return result;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var prot = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.PROT_RLLC);

            // Only the timeout that matches the selected protocol name is set from Timeout; the
            // others keep their current values.
            if (_protocol == ELlcProtocol.SHDLC.ToString())
            {
                prot.ShdlcRXTimeout = Timeout;
            }
            if (_protocol == ELlcProtocol.CLT.ToString())
            {
                prot.CltRXTimeout = Timeout;
            }
            if (_protocol == ELlcProtocol.RAW.ToString())
            {
                prot.RawRXTimeout = Timeout;
            }

            Array protocolsValues = Enum.GetValues(typeof(ELlcProtocol));
            // Maps the stored name back to the enum; a name that matches no member gives
            // default(ELlcProtocol), the value 0.
            ELlcProtocol protocol = protocolsValues.OfType<ELlcProtocol>().ToList().FirstOrDefault(d => (d.ToString().Equals(Protocol)));  

            CFrame frame = prot.ReceiveFrame(protocol);

            // A null frame is logged as a message rather than thrown, so the comparison below
            // decides failure.
            if (frame != null)
            {
                Result.AppendLine(frame.ToString("-"));
            }
            else
            {
                Result.AppendLine("No frame received");
            }

            // The comparison runs only when an expected frame is set; "x" or "X" in the expected
            // text is passed as the wildcard characters, and a missing frame fails it too.
            if (!string.IsNullOrWhiteSpace(OutParameter) && (frame == null || !CStringTools.EqualsWithChar(OutHexFrame, frame.ToString(), "xX", true)))
            {
                throw new CMPException(EErrorCode.COMPARE_ERROR);
            }
        }

        #endregion

    }
}
