// Stand-in for the SDK's sequencer action for the state of the TTL3 output
// (MPSDK.Protocol.Sequencer.Action.CSignalTTL3).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CSignalTTL3 : CSignal
    {
        public CSignalTTL3()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CSignalTTL3(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "SIGNAL_TTL3 " + D1; }
        }
    }
}
