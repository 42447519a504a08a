// Stand-in for the SDK's contactless data rates from reader to card
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateTx). The spellings of one rate share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateTx
    {
        EClTx106kbps = 0,
        kbps106 = EClTx106kbps,
        DataRateTxParam106 = EClTx106kbps,
        DataRate106 = EClTx106kbps,
        NFC_Datarate_106 = EClTx106kbps,
        EClTx212kbps = 1,
        DataRateTxParam212 = EClTx212kbps,
        NFC_Datarate_212 = EClTx212kbps,
        _212 = EClTx212kbps,
        EClTx424kbps = 2,
        DataRateTxParam424 = EClTx424kbps,
        NFC_Datarate_424 = EClTx424kbps,
        _424 = EClTx424kbps,
        EClTx848kbps = 3,
        DataRateTxParam848 = EClTx848kbps,
        NFC_Datarate_848 = EClTx848kbps,
        EMVCo_Datarate_1695 = 4,
        EMVCo_Datarate_3390 = 5,
        EMVCo_Datarate_6780 = 6
    }
}
