// Stand-in for the SDK's NFC protocol layer (MPSDK.Protocol.IRNfc).
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;

namespace MPSDK.Protocol
{
    public interface IRNfc
    {
        /// <summary>
        /// Puts the instrument in an NFC mode, role and reader data rate.
        /// </summary>
        void NfcConfigure(EClNfcComMode mode, EClNfcComType type, EClDataRateTx dataRate);
    }
}
