// Stand-in for the SDK's ISO 15693 card-to-reader data rates
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccDataRateRx) and their names, which depend on
// the number of subcarriers.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccDataRateRx
    {
        eDATA_RATE = 0,
        eHIGH_DATA_RATE = 1,
        /// <summary>ISO 15693:2016, one subcarrier only.</summary>
        eDATA_RATE_FAST = 2,
        eHIGH_DATA_RATE_FAST = 3
    }

    public static class EClVccDataRateRxExtensions
    {
        public static string Name(this EClVccDataRateRx dataRate, EClVccSubCarrier subCarrier)
        {
            var one = subCarrier == EClVccSubCarrier.eONE_SUBCARRIER;
            switch (dataRate)
            {
                case EClVccDataRateRx.eDATA_RATE:
                    return one ? "Low (6.62 kbit/s)" : "Low (6.67 kbit/s)";
                case EClVccDataRateRx.eHIGH_DATA_RATE:
                    return one ? "High (26.48 kbit/s)" : "High (26.69 kbit/s)";
                case EClVccDataRateRx.eDATA_RATE_FAST:
                    return "Fast (53 kbit/s)";
                default:
                    return "High fast (106 kbit/s)";
            }
        }
    }
}
