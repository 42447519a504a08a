// Stand-in for the SDK's contactless data rates from card to reader
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateRx). The spellings of one rate share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EClDataRateRx
    {
        EClRx106kbps = 0,
        DR106 = EClRx106kbps,
        EClRx212kbps = 1,
        EClRx424kbps = 2,
        EClRx848kbps = 3,
        None = 4
    }

    public static class EClDataRateRxExtensions
    {
        public static string Name(this EClDataRateRx dataRate)
        {
            switch (dataRate)
            {
                case EClDataRateRx.EClRx106kbps:
                    return "106 kbit/s";
                case EClDataRateRx.EClRx212kbps:
                    return "212 kbit/s";
                case EClDataRateRx.EClRx424kbps:
                    return "424 kbit/s";
                case EClDataRateRx.EClRx848kbps:
                    return "848 kbit/s";
                default:
                    return "None";
            }
        }
    }
}
