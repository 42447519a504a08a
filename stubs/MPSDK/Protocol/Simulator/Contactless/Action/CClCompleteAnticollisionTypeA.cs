// Stand-in for the SDK's card-emulation action that answers a whole Type A anticollision
// (MPSDK.Protocol.Simulator.Contactless.Action.CClCompleteAnticollisionTypeA).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClCompleteAnticollisionTypeA : CSimActionBase
    {
        public CClCompleteAnticollisionTypeA()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClCompleteAnticollisionTypeA(ICoupler coupler)
        {
        }

        public int SAK { get; set; }
        public bool Command9360 { get; set; }
    }
}
