/*
 * Builds the ISO7816 IO-deactivate script step, which turns off every card signal except Vcc on
 * C1, so the card stays powered. It takes no parameters. Exists offers it on couplers with the
 * standard ISO7816 interface, and ExecuteNative runs the base step and then calls IsoDeactivate on
 * that interface.
 */
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816IsoDeactivate : CAbstractCommand
    {
        #region Command Private

        private readonly string[] m_arborescence =
        {
            "ISO7816",
            "IO Deactivate"
        };

        #endregion Command Private

        #region Command Public Attributes of IScriptCommand
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":IO Deactivate"; }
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
            // This is the same check as full deactivation: the standard ISO7816 interface must be
            // present.
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816) as IR7816;
            return p1 != null;
        }

        #endregion Command Public Attributes of IScriptCommand

        #region Command Public IScriptCommand

        public override string ToolTipText
        {
            get { return "This function switches off all signals applied to the card except Vcc (C1)."; }
        }

        public override string DescriptionText
        {
            get { return "This function switches off all signals applied to the card except Vcc (C1)."; }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Make a copy of this command with the same arguments
        /// </summary>
        /// <returns>a copy of this command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The name and the expected return code are carried over to the copy.
            var ur =
                new CR7816IsoDeactivate
                {
                    ExpectedReturnCode = ExpectedReturnCode,
                    Name = Name
                };
            return ur;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs before the signals are switched off.
            base.ExecuteNative(coupler, args, parent);
            // This uses the same IR7816 interface as full deactivation.
            var p1 = (IR7816)coupler.GetProtocolInterface(EProtocolInterface.EPI_R7816);
            // Vcc stays on afterwards; powering the card off needs the separate Deactivate step.
            p1.IsoDeactivate();
        }


        #endregion 
    }
}
