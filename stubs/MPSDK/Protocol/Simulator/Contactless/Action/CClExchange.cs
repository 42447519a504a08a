// Stand-in for the SDK's card-emulation action that waits for the reader's frame and answers it
// (MPSDK.Protocol.Simulator.Contactless.Action.CClExchange).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClExchange : CSimActionBase
    {
        public CClExchange()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClExchange(ICoupler coupler)
        {
        }

        public enum EPcdCrc
        {
            Enabled,
            Disabled
        }

        public enum EPiccCrc
        {
            Enabled,
            Disabled
        }

        public enum EPcdFrameType
        {
            Type_A,
            Type_B,
            Type_F
        }

        public EPcdFrameType PcdFrameType { get; set; }
        public CClCardType PcdFrameTypeNew { get; set; }
        public string PcdFrameExpected { get; set; } = "";
        public int PcdFrameLength { get; set; }
        public EPcdCrc PcdCrc { get; set; }
        public string PiccResponse { get; set; } = "";
        public int PiccFrameLength { get; set; }
        public EPiccCrc PiccCrc { get; set; }
        public bool Synchro { get; set; }
        public bool PiccWaitTrigger { get; set; }
    }
}
