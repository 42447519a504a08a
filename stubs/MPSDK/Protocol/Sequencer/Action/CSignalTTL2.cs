// Stand-in for the SDK's sequencer action for the state of the TTL2 output
// (MPSDK.Protocol.Sequencer.Action.CSignalTTL2).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CSignalTTL2 : CSignal
    {
        public CSignalTTL2()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CSignalTTL2(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SIGNAL_TTL2 " + D1; }
        }
    }
}
