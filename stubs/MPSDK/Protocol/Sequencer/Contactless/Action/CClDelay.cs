// Stand-in for the SDK's reader sequencer action that waits a number of microseconds
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClDelay).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClDelay : CSeqActionBase
    {
        public CClDelay()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClDelay(ICoupler coupler)
        {
        }

        public int Duration { get; set; }
        public int Mini { get { return 0; } }
        public int Maxi { get { return int.MaxValue; } }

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
