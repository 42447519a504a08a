// Stand-in for the SDK's card-emulation action that starts an RF capture on a trigger, after a delay in ns
// (MPSDK.Protocol.Simulator.Contactless.Action.StartRfMeasure).
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class StartRfMeasure : CSimActionBase
    {
        public StartRfMeasure()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public StartRfMeasure(ICoupler coupler)
        {
        }

        public ERfMeasureTrigger TriggerEvent { get; set; }
        public long Delay { get; set; }
    }
}
