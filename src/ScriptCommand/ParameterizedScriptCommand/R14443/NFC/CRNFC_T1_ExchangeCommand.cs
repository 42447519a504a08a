/*
 * Defines the NFC Tag Type 1 variant of the exchange command. It reuses the frame fields of
 * CR14443_ExchangeCommand, is filed under "NFC Tag Type 1 > Exchange Command", and is offered only
 * on contactless couplers flagged Tcl2Based. At run time it sends Size and HexFrame through the
 * coupler's ISO 14443 Type A interface and logs the two returned strings. When an answer size is
 * set, it checks the second string against OutHexFrame.
 */
using MPSDK;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.R14443;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.Tools;
using MPModel.Exceptions;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.NFC
{
    public class CRNFC_T1_ExchangeCommand : CR14443_ExchangeCommand, IScriptCommand
    {
        private readonly string[] _arborescence = new[] { "NFC Tag Type 1", "Exchange Command" };

        /// <summary>
        /// Type of command that the script command represents.
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeNfcTag1Command; }
        }

        /// <summary>
        /// Default name of a script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "NFC Tag Type 1".Trim() + ":Exchange Command"; }
        }

        [XmlIgnore]
        public override bool Visible { get { return true; } }

        /// <summary>
        /// A null coupler, or one that is not a CouplerContactless, gives null from the as-cast and
        /// returns false; otherwise the Tcl2Based flag decides.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            var rfid = coupler as CouplerContactless;
            return rfid != null && rfid.Tcl2Based;
        }


        /// <summary>
        /// Arborescence of the command in the explorer.
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the frame, expected answer and CRC settings, so the clone exchanges the same
            // bytes; Commented is not among the copied values.
            var clone = new CRNFC_T1_ExchangeCommand
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                HexFrame = HexFrame,
                OutHexFrame = OutHexFrame,
                OutSize = OutSize,
                Size = Size,
                CurrentCRC = CurrentCRC,
                ScriptCommandType = ScriptCommandType
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            var rfidTypeA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RR14443TypeA);

            string[] val = rfidTypeA.ExchangeCommand(Size, HexFrame);
            Result.AppendLine(string.Format("{0} {1}", val[0], val[1]));
            // An OutSize of 0 turns the answer check off. Otherwise the second returned string is
            // compared with OutHexFrame through EqualsWithChar with "xX", and a mismatch fails the
            // command with Proto14443APiccAnsError.
            if (OutSize != 0 && !OutHexFrame.EqualsWithChar(val[1], "xX"))
                throw new CMPException(MPModel.Enums.EErrorCode.Proto14443APiccAnsError);

        }
    }
}
