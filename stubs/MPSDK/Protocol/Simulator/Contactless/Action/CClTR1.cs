// Stand-in for the SDK's card-emulation action that sets the card's TR1, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.CClTR1).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClTR1 : CSimActionBase
    {
        public CClTR1()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClTR1(ICoupler coupler)
        {
        }

        public int Time { get; set; }
        public int MinValue { get { return 0; } }
        public int MaxValue { get { return 65535; } }
        public int Step { get { return 1; } }
    }
}
