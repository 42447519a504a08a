// Stand-in for the SDK's card-emulation action that sets the duty cycle of the card's FeliCa bits, in cycles
// (MPSDK.Protocol.Simulator.Contactless.Action.FeliCaDutyCycle).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class FeliCaDutyCycle : CSimActionBase
    {
        public FeliCaDutyCycle()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public FeliCaDutyCycle(ICoupler coupler)
        {
        }

        public int FirstPart { get; set; }
        public int SecondPart { get; set; }
        public int MinCycles { get { return 0; } }
        public int MaxCycles { get { return 255; } }
        public int Step { get { return 1; } }
    }
}
