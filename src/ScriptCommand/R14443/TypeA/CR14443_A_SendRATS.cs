/*
 * Defines the older RATS command, marked obsolete in favour of CR14443_A_SendFreeRATS. It calls
 * SendRATS on the Type A protocol interface with no parameters and logs the first two strings of
 * the reply. Exists always returns false, so no coupler reports it as available. Its name and menu
 * path are the same as those of CR14443_A_SendFreeRATS.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using System;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    [Obsolete("Use SendFreeRATS instead")]
    public class CR14443_A_SendRATS : CAbstractCommand, IScriptCommand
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
                // Same text as CR14443_A_SendFreeRATS.DefaultName: "ISO14443 Type A:Send RATS".
                return "ISO14443    ".Trim() + " Type A:Send RATS";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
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
            // Ignores the coupler entirely, including null.
            return false;
        }

        public override string ToolTipText
        {
            get
            {
                return "Send Request Answer To Select command";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "The RATS command may be sent as next command after receiving the SAK " +
                       "and check if an ATS is available (by checking the bit b6 of the SAK). " +
                       "When the card receives the RATS command, it sends its ATS (Answer To Select).\n" +
                       "The command RATS and the ATS content are described in the 14443-4 standard.";
            }
        }

        private readonly string[] m_arborescence = new[] { "ISO14443    ", "Type A", "Send RATS" };
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Name and ExpectedReturnCode are copied; the command has no frame parameters.
            CR14443_A_SendRATS command = new CR14443_A_SendRATS { Name = Name, ExpectedReturnCode = ExpectedReturnCode };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            IR14443_TypeA protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // The reply must hold at least two strings, since both are read. No expected-frame
            // check follows.
            string[] response = protocol.SendRATS();
            Result.AppendLine(string.Format("{0} {1}", response[0], response[1]));
        }
    }
}
