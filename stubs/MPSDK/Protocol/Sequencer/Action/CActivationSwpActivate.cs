// Stand-in for the SDK's sequencer action for the activation of the SWP I/O
// (MPSDK.Protocol.Sequencer.Action.CActivationSwpActivate).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CActivationSwpActivate : CSeqActionBase
    {
        public CActivationSwpActivate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationSwpActivate(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SWP_ACTIVATE"; }
        }

        public override void Copy(CSeqActionBase action)
        {
        }
    }
}
