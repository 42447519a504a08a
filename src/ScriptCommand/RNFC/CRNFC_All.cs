using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// Contactless command sending the NFC ALL_REQ wake-up and appending the answer to Result.
    /// </summary>
    public class CRNFC_All : CAbstractCommand
    {
        private readonly string[] m_arborescence = { "NFC", "Passive Initiator 106kbits/s", "Wake up All Request (ALL_REQ)" };

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }
        /// <summary>
        /// default name for command
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Takes the text between the first '(' and the last ')', so the name becomes
                // "NFC:ALL_REQ".
                return "NFC".Trim() + ":" + "Wake up All Request (ALL_REQ)".Substring("Wake up All Request (ALL_REQ)".IndexOf('(') + 1, "Wake up All Request (ALL_REQ)".LastIndexOf(')') - "Wake up All Request (ALL_REQ)".IndexOf('(') - 1);

            }
        }

        /// <summary>
        /// In commands parameters
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Out commands parameters
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }

        }

        /// <summary>
        /// If the interface I*** not exists, then the command is hidden
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // With no coupler the command is hidden, not failed.
            if (coupler == null)
            {
                return false;
            }
            // Uses "as" so a coupler without an NFC interface hides the command instead of
            // throwing.
            var interfaceobj = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Nfc) as MPSDK.Protocol.IRNfc;
            return (interfaceobj != null);
        }

        /// <summary>
        /// Tooltip displayed
        /// </summary>
        public override string ToolTipText
        {
            get { return "All"; }
        }

        /// <summary>
        /// Description of the command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "a card in sleep state will enter the resolution state if it receives ALL_REQ command";
            }
        }

        /// <summary>
        /// Corresponding tree structure
        /// </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Create a clone for the command
        /// </summary>
        /// <returns></returns>
        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            var command = new CRNFC_All
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return command;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast: this relies on Exists having hidden the command when the interface is
            // absent.
            var irNfc = (MPSDK.Protocol.IRNfc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.Nfc);
            // The reply string is logged as returned; it is not checked here.
            Result.AppendLine(irNfc.AllReq());
        }

    } 
}
