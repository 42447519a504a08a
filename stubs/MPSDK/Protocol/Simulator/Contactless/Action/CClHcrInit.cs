// Stand-in for the SDK's card-emulation action that sends the HCR init message to the CLF after a delay in clock cycles
// (MPSDK.Protocol.Simulator.Contactless.Action.CClHcrInit).
using MPModel.Conversions;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClHcrInit : CSimActionBase
    {
        public CClHcrInit()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClHcrInit(ICoupler coupler)
        {
        }

        public string SEMessageAsString
        {
            get { return SE_Message == null ? "" : CHexTools.ConvertBytesToHexString(SE_Message); }
            set { SE_Message = CHexTools.ConvertHexStringToBytes(value); }
        }

        public int Time { get; set; }
        public byte[] SE_Message { get; set; } = new byte[0];
    }
}
