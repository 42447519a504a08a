// Stand-in for the SDK's card-emulation action that sets the polarity of the card's FeliCa bit coding
// (MPSDK.Protocol.Simulator.Contactless.Action.FeliCaBitCoding).
namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class FeliCaBitCoding : CSimActionBase
    {
        public FeliCaBitCoding()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public FeliCaBitCoding(ICoupler coupler)
        {
        }

        public bool ReversePolarity { get; set; }
    }
}
