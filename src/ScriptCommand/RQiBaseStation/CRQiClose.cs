/*
 * Provides a script command that closes the Qi power transmitter emulation on a coupler. The
 * command is offered only when the coupler exposes the RQiBaseStation protocol interface, as
 * checked by Exists. At run time it fetches that same interface and calls Close on it. It takes no
 * input or output parameters and has no settings of its own.
 */
using System.Xml.Serialization;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.RQiBaseStation
{

    public class CRQiClose : CAbstractCommand
    {
        /// <summary>
        /// Tree path returned by Arborescence, one element per level from the top entry down to
        /// this command.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Close" };

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Close"; }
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

        /// <summary>
        /// Copies only Name and ExpectedReturnCode, because the command holds no other state.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var spi = new CRQiClose
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return spi;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // A null result and an object of another type both give false, so the command is
            // available only when the coupler returns an IRQiBaseStation.
            IRQiBaseStation protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Close Qi interface"; }
        }

        public override string DescriptionText
        {
            get { return "Close Qi interface"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; }
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // This is a direct cast, so on a coupler for which Exists returns false either the
            // cast or the Close call throws.
            var qi = (IRQiBaseStation) coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            qi.Close();
        }
    }
}
