// Stand-in for the SDK's card-emulation action that waits for the reader's Type A frame at 106 kbit/s and answers bits
// (MPSDK.Protocol.Simulator.Contactless.Scenarii.Action.CClExchangeTypeA106SendBits).
namespace MPSDK.Protocol.Simulator.Contactless.Scenarii.Action
{
    public class CClExchangeTypeA106SendBits : CSimActionBase
    {
        public CClExchangeTypeA106SendBits()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClExchangeTypeA106SendBits(ICoupler coupler)
        {
        }

        public enum EPcdCrc
        {
            PcdCalculatedCrc,
            NoPcdCalculatedCrc
        }

        public string PcdFrameExpected { get; set; } = "";
        public int PcdFrameLength { get; set; }
        public EPcdCrc PcdCrc { get; set; }
        public string PiccResponse { get; set; } = "";
        public int PiccFrameLength { get; set; }
        public bool Synchro { get; set; }
        public bool PiccWaitTrigger { get; set; }
    }
}
