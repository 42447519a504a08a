// Stand-in for the SDK's NFC communication settings
// (MPSDK.MPCom.Enumeration.ContactLess.NFC.EClNfcComMode and EClNfcComType).
namespace MPSDK.MPCom.Enumeration.ContactLess.NFC
{
    public enum EClNfcComMode
    {
        Target = 0,
        Card = Target,
        NfcActiveInitiator = 1,
        NfcPassiveInitiator = 2
    }

    public enum EClNfcComType
    {
        Nfcip1Passive = 0,
        TypeA = Nfcip1Passive,
        Initiator = 1,
        Target = 2
    }
}
