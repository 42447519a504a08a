// Stand-in for the SDK's card-emulation action that sets the extra guard time before the card's EOF, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClExtraGuardTimeEof).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClExtraGuardTimeEof : CSimActionBase
    {
        public CClExtraGuardTimeEof()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClExtraGuardTimeEof(ICoupler coupler)
        {
        }

        public int Time { get; set; }
    }
}
