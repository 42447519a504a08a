// Stand-in for the SDK's contactless data rates from reader to card
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateTx). The spellings of one rate share its value
// and its display name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateTx
    {
        [EnumDisplayName("106 kbit/s")] EClTx106kbps = 0,
        [EnumDisplayName("106 kbit/s")] kbps106 = EClTx106kbps,
        [EnumDisplayName("106 kbit/s")] DataRateTxParam106 = EClTx106kbps,
        [EnumDisplayName("106 kbit/s")] DataRate106 = EClTx106kbps,
        [EnumDisplayName("106 kbit/s")] NFC_Datarate_106 = EClTx106kbps,
        [EnumDisplayName("106 kbit/s")] TX_106KB = EClTx106kbps,
        [EnumDisplayName("212 kbit/s")] EClTx212kbps = 1,
        [EnumDisplayName("212 kbit/s")] DataRateTxParam212 = EClTx212kbps,
        [EnumDisplayName("212 kbit/s")] NFC_Datarate_212 = EClTx212kbps,
        [EnumDisplayName("212 kbit/s")] _212 = EClTx212kbps,
        [EnumDisplayName("212 kbit/s")] TX_212KB = EClTx212kbps,
        [EnumDisplayName("424 kbit/s")] EClTx424kbps = 2,
        [EnumDisplayName("424 kbit/s")] DataRateTxParam424 = EClTx424kbps,
        [EnumDisplayName("424 kbit/s")] NFC_Datarate_424 = EClTx424kbps,
        [EnumDisplayName("424 kbit/s")] _424 = EClTx424kbps,
        [EnumDisplayName("424 kbit/s")] TX_424KB = EClTx424kbps,
        [EnumDisplayName("848 kbit/s")] EClTx848kbps = 3,
        [EnumDisplayName("848 kbit/s")] DataRateTxParam848 = EClTx848kbps,
        [EnumDisplayName("848 kbit/s")] NFC_Datarate_848 = EClTx848kbps,
        [EnumDisplayName("848 kbit/s")] TX_848KB = EClTx848kbps,
        [EnumDisplayName("1695 kbit/s")] EMVCo_Datarate_1695 = 4,
        [EnumDisplayName("3390 kbit/s")] EMVCo_Datarate_3390 = 5,
        [EnumDisplayName("6780 kbit/s")] EMVCo_Datarate_6780 = 6
    }
}
