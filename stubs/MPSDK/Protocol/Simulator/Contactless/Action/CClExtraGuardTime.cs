// Stand-in for the SDK's card-emulation action that sets the extra guard time between the card's characters, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClExtraGuardTime).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClExtraGuardTime : CSimActionBase
    {
        public CClExtraGuardTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClExtraGuardTime(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
