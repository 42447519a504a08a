// Stand-in for the SDK's card-emulation action that sets the length of the card's EOF, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClEOFDuration).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClEOFDuration : CSimActionBase
    {
        public CClEOFDuration()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClEOFDuration(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
