// Stand-in for the SDK's card-emulation action that sets the card's TR0, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClTR0).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClTR0 : CSimActionBase
    {
        public CClTR0()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClTR0(ICoupler coupler)
        {
        }

        public int Time { get; set; }
        public int MinValue { get { return 0; } }
        public int MaxValue { get { return 65535; } }
        public int Step { get { return 1; } }
    }
}
