// Stand-in for the SDK's card-emulation action that waits for an HCR message of the CLF and answers it
// (MPSDK.Protocol.Simulator.Contactless.Action.CClHcrClfExchange).
using MPModel.Conversions;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClHcrClfExchange : CSimActionBase
    {
        public CClHcrClfExchange()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClHcrClfExchange(ICoupler coupler)
        {
        }

        public string CLFMessageAsString
        {
            get { return CLF_Message == null ? "" : CHexTools.ConvertBytesToHexString(CLF_Message); }
            set { CLF_Message = CHexTools.ConvertHexStringToBytes(value); }
        }

        public string SEMessageAsString
        {
            get { return SE_Message == null ? "" : CHexTools.ConvertBytesToHexString(SE_Message); }
            set { SE_Message = CHexTools.ConvertHexStringToBytes(value); }
        }

        public byte[] CLF_Message { get; set; } = new byte[0];
        public byte[] SE_Message { get; set; } = new byte[0];
    }
}
