/*
 * Script command that sends a raw ISO14443 block-protocol frame through the Type A protocol
 * interface and checks the reply. The frame and expected results come from inherited CSendCommand
 * properties, edited through a custom send-frame view model. ExecuteNative logs the received
 * frame, then optionally matches the whole reply against OutHexFrame and its last two bytes
 * against OutSwFrame, throwing CMPException on the first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_SendFrame : CSendCommand, IScriptCommand
    {
        public override IEnumerable<PropertyField> GetProperties()
        {
            // A single custom field hosts the whole editor, and each call builds a fresh view
            // model.
            return new List<PropertyField>
                       {
                           new CustomPropertyField(BuildInterface(), this),
                       };
        }

        private readonly String[] _arborescence = new String[] { "ISO14443    ", "Send Frame Protocol" };
        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "ISO14443    ".Trim() + ":Send Frame Protocol"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                return "Bytes Nb: " + Size +
                       " - Frame: " + HexFrame;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                var builder = new StringBuilder();
                // Reports nothing when no expected reply size is set, even if OutHexFrame holds
                // text.
                if (OutSize != 0)
                {
                    builder.Append(OutHexFrame);
                }
                return builder.ToString();
            }
        }

        [XmlIgnore]
        public override Boolean Visible
        {
            get { return true; }
        }

        internal virtual SendFramePropertyViewModel BuildInterface()
        {
            // Passes false as the second argument and makes the received-SW field visible.
            return new SendFramePropertyViewModel(this, false) { SwReceivedVisible = true };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            // Any non-null coupler that exposes the Type A interface qualifies; unlike the
            // error-recovery commands, no contactless type or feature flag is required.
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA) as IR14443_TypeA;
            return (protocol != null);
        }

        public override String ToolTipText
        {
            get { return "Send Frame"; }
        }

        public override String DescriptionText
        {
            get { return "This function allows to exchange frame according to the half duplex block transmission protocol."; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the name, the sent frame and both expected results by property assignment.
            var command = new CR14443_SendFrame
                              {
                                  Name = Name,
                                  HexFrame = HexFrame,
                                  Size = Size,
                                  OutHexFrame = OutHexFrame,
                                  OutSize = OutSize,
                                  ExpectedReturnCode = ExpectedReturnCode,
                                  OutSwFrame = OutSwFrame
                              };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args,
                                           INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA);
            var returnFrame = protocol.SendFrameProtocol(HexFrame, Size);
            // The received bytes are logged with "-" separators before any check, so a failing
            // exchange still leaves its frame in Result.
            Result.AppendLine(String.Format(" Received frame:{0}",returnFrame.ToString("-")));
            // The whole-reply check runs only when OutSize is non-zero; the undelimited hex string
            // is compared with CStringTools.EqualsWithChar, passing "xX".
            if (OutSize != 0 && !CStringTools.EqualsWithChar(OutHexFrame, returnFrame.ToString(), "xX"))
            {
                throw new CMPException(EErrorCode.FAIL, "", "");
            }
            if(!String.IsNullOrWhiteSpace(OutSwFrame))
            {
                // A status word needs two bytes, so a shorter reply fails with FAIL rather than
                // ExpectedResultMissing.
                if(returnFrame.NBBytes < 2)
                    throw new CMPException(EErrorCode.FAIL, "", "");
                // Each byte is two hex characters, so the last two bytes start at (NBBytes - 2) *
                // 2; a 5-byte reply is cut from index 6, keeping its final 4 characters.
                if(!CStringTools.EqualsWithChar(OutSwFrame,returnFrame.ToString().Substring((returnFrame.NBBytes -2)*2 ), "xX"))
                {
                    throw new CMPException(EErrorCode.ExpectedResultMissing, "", "");   
                }
            }
        }

        public CR14443_SendFrame()
        {
        }
    }
}
