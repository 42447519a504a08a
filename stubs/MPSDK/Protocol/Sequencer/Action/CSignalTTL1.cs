// Stand-in for the SDK's sequencer action for the state of the TTL1 output
// (MPSDK.Protocol.Sequencer.Action.CSignalTTL1).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CSignalTTL1 : CSignal
    {
        public CSignalTTL1()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CSignalTTL1(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SIGNAL_TTL1 " + D1; }
        }
    }
}
