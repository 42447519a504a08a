/*
 * Defines the Type A version of the send-frame command. It inherits its frame fields from
 * CR14443_SendFrame and overrides the command type, name, visibility, availability, cloning and
 * execution. ExecuteNative sends HexFrame through SendFrameProtocol on the IR14443 interface, logs
 * the reply with dash separators and, when OutSize is set, checks it against OutHexFrame.
 * CloneWithSameArgs keeps the Type A class, while CloneWithoutType converts to the plain
 * CR14443_SendFrame.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;
using MPModel.Enums;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_SendFrame : CR14443_SendFrame, IScriptCommand
    {
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeACommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + " Type A:Send Frame Protocol";
            }
        }

        public override bool Visible
        {
            get
            {
                // Reports false, as CR14443_A_ExchangeCommand does.
                return false;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // A null coupler, or one without the Type A interface, makes the command unavailable.
            IR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) as IR14443_TypeA;
            return protocolInterface != null;
        }

        private readonly string[] _arborescence = new[] { "ISO14443    ", "Type A", "Send Frame Protocol" };
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_SendFrame command = new CR14443_A_SendFrame
                                          {
                                              Name = Name,
                                              HexFrame = HexFrame,
                                              Size = Size,
                                              OutHexFrame = OutHexFrame,
                                              OutSize = OutSize,
                                              ExpectedReturnCode = ExpectedReturnCode
                                          };

            return command;
        }

        /// <summary>
        /// Adds Commented to the copied fields and returns the base CR14443_SendFrame class instead
        /// of this Type A one.
        /// </summary>
        public override IScriptCommand CloneWithoutType()
        {
            CR14443_SendFrame command = new CR14443_SendFrame
                                        {
                                            Name = Name,
                                            HexFrame = HexFrame,
                                            Size = Size,
                                            OutHexFrame = OutHexFrame,
                                            OutSize = OutSize,
                                            ExpectedReturnCode = ExpectedReturnCode,
                                            Commented = Commented
                                        };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A direct cast, so a coupler without the interface throws here or on the following
            // call.
            IR14443_TypeA contactLessBasedProtocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);
            
            // The Type A object is cast to IR14443 to reach SendFrameProtocol. Here the frame
            // comes first and Size second, the reverse of the order used by ExchangeCommand.
            MPSDK.SmartCard.CFrame response = ((IR14443)contactLessBasedProtocol).SendFrameProtocol(HexFrame, Size);
            // The log puts "-" between parts, while the comparison below uses the plain ToString
            // form.
            Result.AppendLine(string.Format(" Received frame:{0}", response.ToString("-")));

            // An OutSize of 0 accepts any reply. Otherwise, a mismatch with OutHexFrame under
            // EqualsWithChar with "xX" throws UnexpectedReturnedFrame, after the log line has been
            // written.
            if (OutSize != 0 && !CStringTools.EqualsWithChar(OutHexFrame, response.ToString(), "xX", true))
            {
                throw new MPModel.Exceptions.CMPException(MPModel.Enums.EErrorCode.UnexpectedReturnedFrame);
            }
        }
    }
}
