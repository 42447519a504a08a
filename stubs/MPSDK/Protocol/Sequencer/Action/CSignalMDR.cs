// Stand-in for the SDK's sequencer action for the state of the MDR signal
// (MPSDK.Protocol.Sequencer.Action.CSignalMDR).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CSignalMDR : CSignal
    {
        public CSignalMDR()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CSignalMDR(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SIGNAL_MDR " + D1; }
        }
    }
}
