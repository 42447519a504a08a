// Stand-in for the SDK's reader sequencer action that sets the frame waiting time, in µs
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClFrameWaitingTime).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClFrameWaitingTime : CSeqActionBase
    {
        public CClFrameWaitingTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClFrameWaitingTime(ICoupler coupler)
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
