// Stand-in for the SDK's card-emulation action that sets the card's frame delay time, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClFrameDelayTime).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClFrameDelayTime : CSimActionBase
    {
        public CClFrameDelayTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClFrameDelayTime(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }
    }
}
