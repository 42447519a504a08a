// Stand-in for the SDK's sequencer action for the deactivation of the SWP I/O
// (MPSDK.Protocol.Sequencer.Action.CActivationSwpDeactivate).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CActivationSwpDeactivate : CSeqActionBase
    {
        public CActivationSwpDeactivate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationSwpDeactivate(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SWP_DEACTIVATE"; }
        }

        public override void Copy(CSeqActionBase action)
        {
        }
    }
}
