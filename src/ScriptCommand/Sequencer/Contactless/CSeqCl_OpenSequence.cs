using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer.Contactless;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>Implements for Contactless Sequence a command of type Open Sequence.</summary>
    public class CSeqCl_OpenSequence : CSeqCl_CommandBase, IScriptSequence
    {
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Open Reader Sequence" };

        /// <summary>Gets the default name.</summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Open Reader Sequence"; }
        }

        /// <summary>Gets the in parameter.</summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>Determines whether the specified coupler exists.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if it exists, false otherwise.</returns>
        /// <overloadsummary>Determines whether [coupler exists].</overloadsummary>
        public override bool Exists(ICoupler coupler)
        {
            // Without a coupler the command cannot be offered.
            if (coupler == null)
            {
                return false;
            }

            // The command is available only when the coupler exposes a contactless sequencer
            // interface.
            var seq = coupler.GetProtocolInterface(EProtocolInterface.ContactLessSequencer) as IContactlessSequencer;
            return seq != null;
        }

        /// <summary>Gets the tool tip for the specified command.</summary>
        /// <value>The tool tip text.</value>
        /// <overloadsummary>Gets the tool tip.</overloadsummary>
        public override string ToolTipText
        {
            get { return "Open a sequence. Mandatory before adding sequence action."; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Open a sequence. Mandatory before adding sequence action."; }
        }

        /// <summary>Gets the arborescence.</summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>Gets the index of the image.</summary>
        /// <value>The index of the image.</value>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return (int)EScriptTreeImageIndex.Scenario; }
        }

        /// <summary>Clones with same args.</summary>
        /// <returns>The same command with same parameters.</returns>
        /// <overloadsummary>Clones with same arguments</overloadsummary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var openSequence = new CSeqCl_OpenSequence
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Timeout = Timeout
            };

            return openSequence;
        }

        /// <summary>Executes command using specified coupler.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        /// <overloadsummary>Executes the command.</overloadsummary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The cast throws if the coupler lacks the sequencer interface, so Exists must have
            // returned true for this coupler.
            var seq = (IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface.ContactLessSequencer);

            // Close any opened sequence before opening a new one.
            seq.CloseLastSequence();
            // The returned id is kept in shared context so later sequence commands address this
            // sequence.
            CPersistentContext.NativeSequenceId = seq.OpenSequence();
        }
    }
}
