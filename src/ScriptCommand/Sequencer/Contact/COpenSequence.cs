/*
 * Starts a new contact sequence on the coupler. It closes whatever sequence was last open, then
 * stores the id of the newly opened one in CPersistentContext.NativeSequenceId, where
 * CExecuteSequence reads it. The command takes no arguments, so its summary text is empty and its
 * clone carries no state.
 */
using System.Xml.Serialization;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using LanraRa.SourceGenerator;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class COpenSequence : CSeqCommandBase, IScriptSequence
    {
        private readonly string[] m_arborescence = { "Sequencer", "Open sequence" };

        #region IScriptCommandBase Members

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Open Sequence";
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

        /// <summary>
        /// Same support test as the execute command: the coupler must be non-null and its sequencer
        /// interface must be an IContactSequencer.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var seqInterface = coupler.GetProtocolInterface(EProtocolInterface.Sequencer) as IContactSequencer;
            return seqInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Open a sequence. Mandatory before adding sequence action.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Open a sequence. Mandatory before adding sequence action.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return (int)CScriptResourcesEnum.EnumImage.OpenSequenceWhite; }
        }

        #endregion

        /// <summary>
        /// There are no settings to copy, so a fresh instance is a complete clone.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new COpenSequence();
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var sequencerInterface = (IContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.Sequencer);

            // Closing first keeps only one sequence open at a time. The new id then replaces the
            // old one in the shared context, so later commands act on the new sequence.
            sequencerInterface.CloseLastSequence();
            CPersistentContext.NativeSequenceId = sequencerInterface.OpenSequence();
        }
    }
}
