/*
 * Defines a script command that puts an ISO 14443 Type A card into the HALT state by calling HaltA
 * on the coupler's Type A protocol interface. It takes no parameters, so InParameter and
 * OutParameter are empty and cloning copies only the name and expected return code. Exists reports
 * the command as available only when the coupler has that interface.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_Halt : CAbstractCommand, IScriptCommand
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
                // Evaluates to "ISO14443 Type A:Halt", because the padded prefix is trimmed.
                return "ISO14443    ".Trim() + " Type A:Halt";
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
            if (coupler == null)
            {
                return false;
            }

            // Uses an 'as' cast, so a coupler without the interface gives false instead of
            // throwing.
            IR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) as IR14443_TypeA;
            return protocolInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Halt";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "A card in ACTIVE state will enter the HALT state if it receives HALT command.";
            }
        }

        private readonly string[] m_arborescence = new[] { "ISO14443    ", "Type A", "Halt" };
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Name and ExpectedReturnCode are copied, since the command has no parameters of
            // its own.
            CR14443_A_Halt command = new CR14443_A_Halt { Name = Name, ExpectedReturnCode = ExpectedReturnCode };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast. A wrong type throws InvalidCastException here, and a null
            // result throws NullReferenceException on the next line.
            IR14443_TypeA protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // Nothing is added to Result; success means only that no exception was thrown.
            protocol.HaltA();
        }
    }
}
