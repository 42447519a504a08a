/*
 * Defines a script command that sends one raw frame over a chosen LLC protocol and can check the
 * reply's first element. The frame comes from the base class's HexFrame, and FrameUpdated keeps
 * Size at its byte count. ExecuteNative copies Size bytes into a CFrame, maps the Protocol name to
 * an ELlcProtocol and calls SendFrame. A mismatch between the reply and OutHexFrame raises
 * WrongLlcReturnCode. The property editor pairs a protocol combo box, filled from ProtocolsList,
 * with a custom frame panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.RLlc
{
    public class CRLlcSendFrame : CSendCommand,
                                  IScriptLlcCommand,
                                  IScriptCommand
    {
        #region Variable declaration

        private readonly string[] _arborescence = {"LLC", "Send", "Data"};
        /// <summary>
        /// Starts with every ELlcProtocol name; ProtocolsList removes two of them when it is first
        /// read.
        /// </summary>
        private readonly List<string> _protocolsList = new List<string>(Enum.GetNames(typeof(ELlcProtocol)));

        private string _protocol = ELlcProtocol.SHDLC.ToString();

        #endregion

        #region Public properties

        #region IScriptLlcCommand Membres

        /// <summary>
        /// Size is the number of hex pairs, so "0A0B0C" gives 3, and a null frame gives 0.
        /// </summary>
        protected override void FrameUpdated()
        {
            if (HexFrame != null)
                Size = HexFrame.Length / 2;
            else
                Size = 0;
        }

        #endregion

        [XmlElement]
        public string Protocol
        {
            get { return _protocol; }
            set
            {
                _protocol = value;
            }
        }

        [XmlIgnore]
        public List<string> ProtocolsList
        {
            get
            {
                // Removing a name that is already gone does nothing, so each read returns the same
                // trimmed list instance.
                _protocolsList.Remove(ELlcProtocol.ANALOG.ToString()); // remove ANALOG protocol because not working at SWP level
                _protocolsList.Remove(ELlcProtocol.NONE.ToString()); // remove NONE protocol because not working at LLC level
                return _protocolsList;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "LLC".Trim() + ":Send Frame Protocol"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (HexFrame != null)
                {
                    var frame = new CFrame();
                    // Only the first Size bytes of the converted frame go into the summary, and
                    // they are joined with "-".
                    frame.WriteData(0, CHexTools.ConvertHexStringToBytes(HexFrame), Convert.ToInt32(Size));
                    return "Protocol :" + Protocol + ", Frame : " + frame.ToString("-");
                }
                return string.Empty;
            }
        }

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
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.LLC) as IRLlc;
            return protocol != null;
        }

        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Send a LLC frame."; }
        }


        public override string DescriptionText
        {
            get { return @"Send a raw frame using LLC protocol layer. Write a SHDLC frame into the transmission buffer. The SHDLC driver is in charge of the data flow control
management. The SWP driver is in charge of the data integrity."; }
        }


        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            var vl = ProtocolsList;
            return new List<PropertyField>
                       {
                           new ComboBoxPropertyField("Protocol","Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame, RAW to send/receive RAW SWP frame.",
                                    PropertyHelper<CRLlcSendFrame>.GetProperty(t => t.Protocol),
                                    this)
                                        {
                                            // Maps each remaining name to its parsed enum value,
                                            // so the combo box shows names and the values are
                                            // ELlcProtocol members.
                                            PossibleValues =
                                                vl.ToDictionary(t => t, t => Enum.Parse(typeof (ELlcProtocol), t))
                                        },
                            new CustomPropertyField(BuildInterface(), this)
                       };
        }

        private IParameterViewModel BuildInterface()
        {
            // FrameReceivedVisible turns on the expected-reply fields that feed OutHexFrame and
            // OutSize.
            return new SendFramePropertyViewModel(this, false)
                             {
                                 FrameReceivedVisible = true
                             };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command =
                new CRLlcSendFrame
                    {
                        Name = Name,
                        ExpectedReturnCode = ExpectedReturnCode,
                        HexFrame = HexFrame,
                        Size = Size,
                        _protocol = _protocol,
                        OutHexFrame = OutHexFrame,
                        Protocol = Protocol,
                        OutSize = OutSize,
                    };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var llcInterp = (IRLlc)coupler.GetProtocolInterface(EProtocolInterface.LLC);
            byte[] bytesFrame = CHexTools.ConvertHexStringToBytes(HexFrame);
            var frame = new CFrame();
            // Size bytes are written at offset 0, so Size controls how much of the hex frame is
            // actually sent.
            frame.WriteData(0, bytesFrame, Size);

            var llcList = Enum.GetValues(typeof(ELlcProtocol));
            // Same exact-name lookup as in the reset command; an unmatched name falls back to
            // default(ELlcProtocol).
            var llcProtocol = llcList.OfType<ELlcProtocol>().ToList().FirstOrDefault(d => d.ToString().Equals(_protocol));
            var retBuf = llcInterp.SendFrame(llcProtocol, frame);

            // The reply is checked when either an expected size or an expected hex value is set.
            if (OutSize!=0 || !String.IsNullOrEmpty(OutHexFrame))
            {
                // Only the first element of the reply is compared, and both sides are parsed as
                // hex numbers, so "0a" and "A" both count as 10 and match.
                if (Convert.ToInt32(OutHexFrame, 16) != Convert.ToInt32(retBuf[0], 16))
                {
                    throw new CMPException(EErrorCode.WrongLlcReturnCode);
                }
            }
        }

    }

}
