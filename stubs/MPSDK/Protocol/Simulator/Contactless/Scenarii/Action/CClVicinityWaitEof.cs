// Stand-in for the SDK's card-emulation action that waits for the reader's ISO 15693 EOF and answers it
// (MPSDK.Protocol.Simulator.Contactless.Scenarii.Action.CClVicinityWaitEof).
namespace MPSDK.Protocol.Simulator.Contactless.Scenarii.Action
{
    public class CClVicinityWaitEof : CSimActionBase
    {
        public CClVicinityWaitEof()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClVicinityWaitEof(ICoupler coupler)
        {
        }

        public enum EPiccCrc
        {
            Enable,
            Disable
        }

        public string PiccResponse { get; set; } = "";
        public int PiccFrameLength { get; set; }
        public EPiccCrc PiccCrc { get; set; }
    }
}
