// Stand-in for the SDK's sequencer action for a glitch on the clock
// (MPSDK.Protocol.Sequencer.Action.CPerturbationGlitchClock): only the clock state at which the
// glitch is applied, which the legacy sequence import names.
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CPerturbationGlitchClock
    {
        public enum EClockState
        {
            Low = 0,
            High = 1
        }
    }
}
