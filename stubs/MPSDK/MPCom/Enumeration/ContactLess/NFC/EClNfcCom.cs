// Stand-in for the SDK's NFC communication settings
// (MPSDK.MPCom.Enumeration.ContactLess.NFC.EClNfcComMode and EClNfcComType). The spellings
// of one setting share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess.NFC
{
    public enum EClNfcComMode
    {
        Target = 0,
        Card = Target,
        NfcActiveInitiator = 1,
        NfcPassiveInitiator = 2,
        /// <summary>
        /// The active mode, as initiator or as target.
        /// </summary>
        eACTIVE_MODE = NfcActiveInitiator
    }

    public enum EClNfcComType
    {
        Nfcip1Passive = 0,
        TypeA = Nfcip1Passive,
        Initiator = 1,
        Target = 2,
        eTARGET = Target,
        NfcTypeF = Target
    }
}
