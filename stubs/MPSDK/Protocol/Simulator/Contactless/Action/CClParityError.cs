// Stand-in for the SDK's card-emulation action that sends a wrong parity bit at a byte of the card's next frame
// (MPSDK.Protocol.Simulator.Contactless.Action.CClParityError).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClParityError : CSimActionBase
    {
        public CClParityError()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClParityError(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }
        public int Mini { get { return 0; } }
        public int Maxi { get { return 255; } }
        public int Step { get { return 1; } }
    }
}
