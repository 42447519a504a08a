// Stand-in for the SDK's reader sequencer action that sets whether the card's frames end with an EOF
// (MPSDK.Protocol.Sequencer.Contactless.Action.ClModeNoEof).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class ClModeNoEof : CSeqActionBase
    {
        public ClModeNoEof()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public ClModeNoEof(ICoupler coupler)
        {
        }

        public bool EofIsPresent { get; set; } = true;

        public override string Command
        {
            get { return CActionText.Describe(this); }
        }

        public override void Copy(CSeqActionBase action)
        {
            CActionText.CopyValues(action, this);
        }
    }
}
