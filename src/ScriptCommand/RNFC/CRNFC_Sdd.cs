using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// <para>The aim of this function is to select one card between several ones.</para>
    /// <para>
    ///   This function performs the complete anticollision sequence. 
    /// </para>
    /// </summary>
    public class CRNFC_Sdd : CAbstractCommand, IScriptCommand
    {
        private const string ArborescenceNfc = "NFC";
        private const string ArborescenceSddReq = "Single Device Detection (SDD_REQ)";

        /// <summary>
        /// Tree path for the available commands panel. The middle level groups this command with
        /// the other passive initiator commands at 106 kbit/s.
        /// </summary>
        private readonly string[] m_arborescence = new string[] { ArborescenceNfc, "Passive Initiator 106kbits/s", ArborescenceSddReq };

        /// <summary>
        /// Get the ScriptCommandType
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Get the Default Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            // Builds "NFC:" plus the text between the first '(' and the last ')' of the label,
            // giving "NFC:SDD_REQ". A label without both parentheses makes Substring throw.
            get { return ArborescenceNfc.Trim() + ":" + ArborescenceSddReq.Substring(ArborescenceSddReq.IndexOf('(') + 1, ArborescenceSddReq.LastIndexOf(')') - ArborescenceSddReq.IndexOf('(') - 1); }
        }

        /// <summary>
        /// Get the InParameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Get the OutParameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Determines wether this command exists for the given specific Coupler and DUT
        /// </summary>
        /// <param name="coupler">The Coupler</param>
        /// <returns>True if the command exists, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            // With no coupler connected, the command is reported as unavailable rather than
            // throwing.
            if (null == coupler)
            {
                return false;
            }
            // The command is offered only when the NFC protocol interface is an IRNfc. The cast in
            // ExecuteNative relies on this check.
            return coupler.GetProtocolInterface(EProtocolInterface.NFC) is IRNfc;
        }

        /// <summary>
        /// Gets the ToolTip for the "NFC SDD" Script Command
        /// </summary>
        public override string ToolTipText
        {
            get { return "Single Device Detection"; }
        }

        /// <summary>
        /// Gets the description for the "NFC SDD" Script Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte."; }
        }

        /// <summary>
        /// Gets the Arborescence for the command in the Available Script commands Panel
        ///  </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Create a copy of the ScriptCommand
        /// </summary>
        /// <returns>A cloned copy of the command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the name and the expected return code are copied, since this command has no
            // parameters of its own.
            return new CRNFC_Sdd
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
        }

        /// <summary>
        /// Executes the native command
        /// </summary>
        /// <param name="coupler">Coupler instance to use for command execution</param>
        /// <param name="args">The command arguments.</param>
        /// <param name="parent">The native command parent interface implementation</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base handling runs before the request is sent to the card.
            base.ExecuteNative(coupler, args, parent);
            // Direct cast, because Exists already required this interface to be an IRNfc.
            IRNfc nfcInter = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NFC);
            // The result is read by position: index 0 is the NFCID1 length, 1 is the NFCID1 and 2
            // is SEL_RES. The array must hold at least three entries.
            string[] result = nfcInter.SddReq();
            Result.AppendLine(string.Format(" NFCID1 length: {0}", result[0]));
            Result.AppendLine(string.Format(" NFCID1: {0}", result[1]));
            Result.AppendLine(string.Format(" SEL_RES: {0}", result[2]));
        }
    }
}
