// Part of the instrument stand-in: its NFC protocol layer (the SDK's IRNfc); every call is written
// into the instrument's journal.
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;

namespace MPSDK.Protocol
{
    public class CRNfc : IRNfc
    {
        private readonly CCoupler _coupler;

        public CRNfc(CCoupler coupler)
        {
            _coupler = coupler;
        }

        public void NfcConfigure(EClNfcComMode mode, EClNfcComType type, EClDataRateTx dataRate)
        {
            _coupler.Record("NfcConfigure", mode, type, dataRate);
        }
    }
}
