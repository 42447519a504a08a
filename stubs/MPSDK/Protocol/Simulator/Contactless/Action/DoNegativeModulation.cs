// Stand-in for the SDK's card-emulation action that modulates negatively for a time, in carrier periods
// (MPSDK.Protocol.Simulator.Contactless.Action.DoNegativeModulation).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class DoNegativeModulation : CSimActionBase
    {
        public DoNegativeModulation()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public DoNegativeModulation(ICoupler coupler)
        {
        }

        public bool IsActivated { get; set; }
        public int Time { get; set; }
        public int MinValue { get { return 0; } }
        public int MaxValue { get { return 65535; } }
        public int Step { get { return 1; } }
    }
}
