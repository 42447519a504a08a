// Stand-in for the SDK's contactless data rates from card to reader
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateRx). The spellings of one rate share its value
// and its display name.
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateRx
    {
        [EnumDisplayName("106 kbit/s")] kDataRateRx_106 = 0,
        [EnumDisplayName("106 kbit/s")] DataRateRxParam106 = kDataRateRx_106,
        [EnumDisplayName("106 kbit/s")] EClRx106kbps = kDataRateRx_106,
        [EnumDisplayName("106 kbit/s")] NFC_Datarate_106 = kDataRateRx_106,
        [EnumDisplayName("106 kbit/s")] DR106 = kDataRateRx_106,
        [EnumDisplayName("106 kbit/s")] Rate106kbd = kDataRateRx_106,
        [EnumDisplayName("106 kbit/s")] RX_106KB = kDataRateRx_106,
        [EnumDisplayName("212 kbit/s")] kDataRateRx_212 = 1,
        [EnumDisplayName("212 kbit/s")] DataRateRxParam212 = kDataRateRx_212,
        [EnumDisplayName("212 kbit/s")] EClRx212kbps = kDataRateRx_212,
        [EnumDisplayName("212 kbit/s")] NFC_Datarate_212 = kDataRateRx_212,
        [EnumDisplayName("212 kbit/s")] _212 = kDataRateRx_212,
        [EnumDisplayName("212 kbit/s")] Rate212kbd = kDataRateRx_212,
        [EnumDisplayName("212 kbit/s")] RX_212KB = kDataRateRx_212,
        [EnumDisplayName("424 kbit/s")] kDataRateRx_424 = 2,
        [EnumDisplayName("424 kbit/s")] DataRateRxParam424 = kDataRateRx_424,
        [EnumDisplayName("424 kbit/s")] EClRx424kbps = kDataRateRx_424,
        [EnumDisplayName("424 kbit/s")] NFC_Datarate_424 = kDataRateRx_424,
        [EnumDisplayName("424 kbit/s")] _424 = kDataRateRx_424,
        [EnumDisplayName("424 kbit/s")] Rate424kbd = kDataRateRx_424,
        [EnumDisplayName("424 kbit/s")] RX_424KB = kDataRateRx_424,
        [EnumDisplayName("848 kbit/s")] kDataRateRx_848 = 3,
        [EnumDisplayName("848 kbit/s")] DataRateRxParam848 = kDataRateRx_848,
        [EnumDisplayName("848 kbit/s")] EClRx848kbps = kDataRateRx_848,
        [EnumDisplayName("848 kbit/s")] NFC_Datarate_848 = kDataRateRx_848,
        [EnumDisplayName("848 kbit/s")] Rate848kbd = kDataRateRx_848,
        [EnumDisplayName("848 kbit/s")] RX_848KB = kDataRateRx_848,
        [EnumDisplayName("1695 kbit/s")] kDataRateRx_1695 = 4,
        [EnumDisplayName("1695 kbit/s")] EMVCo_Datarate_1695 = kDataRateRx_1695,
        [EnumDisplayName("1695 kbit/s")] Rate1695kbd = kDataRateRx_1695,
        [EnumDisplayName("3390 kbit/s")] kDataRateRx_3390 = 5,
        [EnumDisplayName("3390 kbit/s")] EMVCo_Datarate_3390 = kDataRateRx_3390,
        [EnumDisplayName("3390 kbit/s")] Rate3390kbd = kDataRateRx_3390,
        [EnumDisplayName("6780 kbit/s")] kDataRateRx_6780 = 6,
        [EnumDisplayName("6780 kbit/s")] EMVCo_Datarate_6780 = kDataRateRx_6780,
        [EnumDisplayName("6780 kbit/s")] Rate6780kbd = kDataRateRx_6780,
        None = 7
    }

    public static class EClDataRateRxExtensions
    {
        /// <summary>
        /// The rate as shown in a script: "848 kbit/s".
        /// </summary>
        public static string NameToDisplayInScript(this EClDataRateRx dataRate)
        {
            return dataRate.GetDisplayName();
        }

        public static string Name(this EClDataRateRx dataRate)
        {
            return dataRate.GetDisplayName();
        }
    }
}
