/*
 * Builds the ISO7816 deactivate script step, which powers off the card and drops every signal
 * applied to it. It has no parameters. Exists offers it on any coupler with the standard ISO7816
 * interface, and ExecuteNative runs the base step and then calls that interface's Deactivate.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816Deactivate : CAbstractCommand
    {
        #region Command Private

        private readonly string[] m_arborescence =
        {
            "ISO7816",
            "Deactivate"
        };

        #endregion Command Private

        #region Command Public Attributes of IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":Deactivate"; }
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

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // This needs the standard ISO7816 interface, not the low-level one that anti-tearing
            // and clock stop use.
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816) as IR7816;
            return p1 != null;
        }

        #endregion Command Public Attributes of IScriptCommand

        #region Command Public IScriptCommand

        public override string ToolTipText
        {
            get { return "Switch off the power as well as all signals applied to the card."; }
        }

        public override string DescriptionText
        {
            get { return "Deactivate ISO7816-3. Power-off the card."; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Image index representing the command in the command tree
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; }
        }

        /// <summary>
        /// Make a copy of this command with the same arguments
        /// </summary>
        /// <returns>a copy of this command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Name and ExpectedReturnCode are not set on the copy; only a new instance is created.
            var n = new CR7816Deactivate();
            return n;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs first, and then the card is powered off.
            base.ExecuteNative(coupler, args, parent);
            // This is a direct cast; Exists is the check that the interface is present.
            var p1 = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816);
            p1.Deactivate();
        }

        #endregion 
    }
}
