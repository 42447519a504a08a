/*
 * Defines a Type A command that sends WAKE UP through WakeUpA on the coupler's Type A protocol
 * interface and logs the returned string as the ATQA. It has no parameters, InParameter is the
 * fixed text "Wake Up Type A", and cloning copies only the name and expected return code. Exists
 * reports the command as available only for a coupler that has the Type A interface.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_WakeUp : CAbstractCommand, IScriptCommand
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
                return "ISO14443    ".Trim() + " Type A:Wake Up";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Always evaluates to "Wake Up Type A".
                string result = string.Empty;
                result += "Wake Up Type A";

                return result;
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
            {
                return false;
            }

            // Uses an 'as' cast, so missing support gives false instead of an exception.
            IR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) as IR14443_TypeA;
            return protocolInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Wake Up";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "A card in HALT state will enter the READY state if it receives WAKE UP command.";
            }
        }

        private readonly string[] m_arborescence = new[] { "ISO14443    ", "Type A", "Wake Up" };
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_WakeUp command = new CR14443_A_WakeUp { Name = Name, ExpectedReturnCode = ExpectedReturnCode };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, so a coupler without the interface throws here or on the next call.
            IR14443_TypeA protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // Send Wake UP
            string response = protocol.WakeUpA();

            // The response is logged as received. Unlike the frame commands, it is not compared
            // with any expected value.
            Result.AppendLine(string.Format(" ATQA: {0}", response));
        }
    }
}
