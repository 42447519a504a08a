/*
 * A script command with no parameters that sends a DSL_REQ through the coupler's IRNfc interface,
 * offered only when the coupler exposes that interface.
 */
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.Protocol;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_DslReq : CAbstractCommand
    {
        private readonly string[] m_arborescence = new[] { "NFC", "Protocol", "Deselect Request (DSL_REQ)" };

        public CRNFC_DslReq()
        {
        }

        #region Miscellaneous

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                var defaultName = "Deselect Request (DSL_REQ)";
                const char commandNameSeparator = ':';
                // Keeps the text between the parentheses, giving "NFC:DSL_REQ".
                return "NFC".Trim() + commandNameSeparator + defaultName.Substring(defaultName.IndexOf('(') + 1, defaultName.LastIndexOf(')') - defaultName.IndexOf('(') - 1);
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var coupler2 = coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol) as IRNfc;
            return coupler2 != null;
        }

        #endregion

        #region Override CCommand

        public override string ToolTipText
        {
            get { return "Send a DSL_REQ"; }
        }

        public override string DescriptionText
        {
            get { return "Used by the initiator to deselect a target"; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Name and expected return code are the only state to copy, since the command has no
        /// parameters.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRNFC_DslReq
                              {
                                  Name = Name,
                                  ExpectedReturnCode = ExpectedReturnCode
                              };
            return command;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A direct cast, so a non-IRNfc interface throws InvalidCastException rather than
            // being skipped.
            var nfcContactless = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol);

            // Nothing is recorded in Result, which is why OutParameter is always empty.
            nfcContactless.DslReq();
        }
        #endregion
    }
}
