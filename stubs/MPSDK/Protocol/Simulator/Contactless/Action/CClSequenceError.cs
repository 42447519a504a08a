// Stand-in for the SDK's card-emulation action that sends a wrong bit sequence in a byte of the card's next frame
// (MPSDK.Protocol.Simulator.Contactless.Action.CClSequenceError).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClSequenceError : CSimActionBase
    {
        public CClSequenceError()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClSequenceError(ICoupler coupler)
        {
        }

        public enum ESequenceError
        {
            [EnumDisplayName("Sequence D")] SequenceD,
            [EnumDisplayName("Sequence E")] SequenceE,
            [EnumDisplayName("Sequence F")] SequenceF
        }

        public ESequenceError SequencerError { get; set; }
        public int ByteNumber { get; set; }
        public int SequenceNumber { get; set; }
    }
}
