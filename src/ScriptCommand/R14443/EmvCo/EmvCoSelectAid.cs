/*
 * Sends an EMV Select command for the AID that an earlier Select PPSE command stored in
 * CPersistentContext.NativeEmvAid, as a hex string. The APDU is built from that string, sent over
 * the ISO 14443 Type A protocol interface, and the response frame is written to Result. The
 * command therefore depends on call order: EmvCoSelectPpse must have run first, otherwise
 * execution throws.
 */
using System;
using System.Xml.Serialization;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443.EmvCo
{
    /// Select AID
    /// SLtest 2.0
    public class EmvCoSelectAid : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path for the command tree.
        /// </summary>
        private readonly string[] _arborescence = new[]
                                                     {
                                                         "ISO14443    ",
                                                         "EMVCo",
                                                         "Select AID"
                                                     };

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return ("EMVCo".Trim()) + ":Select AID"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return String.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The command is available only when the coupler exposes the ISO 14443 Type A protocol
        /// interface; a null coupler gives false.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            IR14443_TypeA r14443A = coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA) as IR14443_TypeA;
            if (r14443A == null)
                return false;
            return true;
        }

        public override string ToolTipText
        {
            get { return "Send a select AID"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Sends a Select AID command with the AID received before using the Select PPSE command. " +
                       "If the Extended Selection data has been stored, the value will be appended to the ADF name " +
                       "in the data field of the Select AID.";
            }
        }


        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The command has no parameters of its own, so a clone copies only its name and expected
        /// return code.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            EmvCoSelectAid cloned = new EmvCoSelectAid { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
            return cloned;
        }


        /// <summary>
        /// The coupler and its Type A interface are used without null checks; Exists is expected to
        /// have confirmed that the interface is present.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            IR14443_TypeA r14433 = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA);

            //Test on NativeEmvAid
            if (!String.IsNullOrEmpty(CPersistentContext.NativeEmvAid))
            {
                //CLA  INS  P1  P2  Lc  Data                      Le
                //00   A4   04  00  07  A0000000041010             00
                string cmd = "00A40400" + ((CPersistentContext.NativeEmvAid.Length / 2).ToString("X02")) + CPersistentContext.NativeEmvAid + "00";
                CFrame responseFrame;
                // The second argument is derived from the AID length in bytes plus 6; for the
                // 7-byte example above it is 13.
                responseFrame = r14433.SendFrameProtocol(cmd, CPersistentContext.NativeEmvAid.Length / 2 + 6);
                // The received frame is logged with its bytes separated by dashes.
                Result.AppendLine(String.Format(" Received frame : {0}", responseFrame.ToString("-")));
            }
            else
                throw new Exception("Unable to send command: AID unknown (Select PPSE command shall have been sent before)");

            return;
        }
    }
}
