// Stand-in for the SDK's contactless data rates from card to reader
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateRx). The spellings of one rate share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateRx
    {
        kDataRateRx_106 = 0,
        DataRateRxParam106 = kDataRateRx_106,
        EClRx106kbps = kDataRateRx_106,
        NFC_Datarate_106 = kDataRateRx_106,
        DR106 = kDataRateRx_106,
        Rate106kbd = kDataRateRx_106,
        kDataRateRx_212 = 1,
        DataRateRxParam212 = kDataRateRx_212,
        EClRx212kbps = kDataRateRx_212,
        NFC_Datarate_212 = kDataRateRx_212,
        _212 = kDataRateRx_212,
        Rate212kbd = kDataRateRx_212,
        kDataRateRx_424 = 2,
        DataRateRxParam424 = kDataRateRx_424,
        EClRx424kbps = kDataRateRx_424,
        NFC_Datarate_424 = kDataRateRx_424,
        _424 = kDataRateRx_424,
        Rate424kbd = kDataRateRx_424,
        kDataRateRx_848 = 3,
        DataRateRxParam848 = kDataRateRx_848,
        EClRx848kbps = kDataRateRx_848,
        NFC_Datarate_848 = kDataRateRx_848,
        Rate848kbd = kDataRateRx_848,
        kDataRateRx_1695 = 4,
        EMVCo_Datarate_1695 = kDataRateRx_1695,
        Rate1695kbd = kDataRateRx_1695,
        kDataRateRx_3390 = 5,
        EMVCo_Datarate_3390 = kDataRateRx_3390,
        Rate3390kbd = kDataRateRx_3390,
        kDataRateRx_6780 = 6,
        EMVCo_Datarate_6780 = kDataRateRx_6780,
        Rate6780kbd = kDataRateRx_6780
    }

    public static class EClDataRateRxExtensions
    {
        private static readonly string[] Rates = { "106", "212", "424", "848", "1695", "3390", "6780" };

        /// <summary>
        /// The rate as shown in a script: "848 kbit/s".
        /// </summary>
        public static string NameToDisplayInScript(this EClDataRateRx dataRate)
        {
            return Rates[(int)dataRate] + " kbit/s";
        }
    }
}
