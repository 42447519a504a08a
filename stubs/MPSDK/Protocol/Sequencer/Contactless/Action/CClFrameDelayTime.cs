// Stand-in for the SDK's reader sequencer action that sets the reader's frame delay time, in ns
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClFrameDelayTime).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClFrameDelayTime : CSeqActionBase
    {
        public CClFrameDelayTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClFrameDelayTime(ICoupler coupler)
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
