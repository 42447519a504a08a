/*
 * Script command that ends the sequencer sequence whose id is stored in
 * CPersistentContext.NativeSequenceId and then clears that shared id. Later sequencer commands
 * then see no open sequence until a new one is opened. It has no parameters, so its input text is
 * empty and a clone is just a fresh instance.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;

using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CCloseSequence : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Close sequence" };

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Close Sequence"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Nothing to copy, because the command holds no settings.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var commandClosesequence = new CCloseSequence();

            return commandClosesequence;
        }

        /// <summary>
        /// Available whenever the coupler exposes the sequencer interface; unlike the action
        /// commands, it does not consult AvailableCommands.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var protocolInterface = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.CSHARP_RCP_SEQUENCER_INTERFACE) as IContactSequencer;
            return protocolInterface != null;
        }

        public override string ToolTipText
        {
            get { return "Close a sequence."; }
        }

        public override string DescriptionText
        {
            get { return "Close a sequence."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 4; }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var protocolInterface = (IContactSequencer)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.CSHARP_RCP_SEQUENCER_INTERFACE);

            if (CPersistentContext.NativeSequenceId != null)
            {
                protocolInterface.CloseSequence((int)CPersistentContext.NativeSequenceId);
            }
            else
            {
                Result.AppendLineError("Sequence not open");
            }

            // Cleared in both branches, so after this command the id is null even when no sequence
            // was open.
            CPersistentContext.NativeSequenceId = null;
        }
    }
}
