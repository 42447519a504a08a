// Stand-in for the SDK's card-emulation action that sets the card's TR2 (frame delay of Type B), in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClTrf).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClTrf : CSimActionBase
    {
        public CClTrf()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClTrf(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
