// Stand-in for the SDK's reader sequencer action that sets the length of the Type A modulation pauses, in ns
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClPauseA).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClPauseA : CSeqActionBase
    {
        public CClPauseA()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClPauseA(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }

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
