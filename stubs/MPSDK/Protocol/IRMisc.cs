// Stand-in for the SDK's miscellaneous instrument functions (MPSDK.Protocol.IRMisc).
using MPSDK.MPCom;

namespace MPSDK.Protocol
{
    public interface IRMisc
    {
        /// <summary>
        /// The pin whose interrupt (an overcurrent) is pending.
        /// </summary>
        EPins IRQGet();

        void IRQReset();
    }
}
