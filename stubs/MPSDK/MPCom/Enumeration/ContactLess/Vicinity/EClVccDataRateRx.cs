// Stand-in for the SDK's ISO 15693 card-to-reader data rates
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccDataRateRx) and their names, which depend on
// the number of subcarriers (the Name extension and VicinityRx). The reader and card-emulation
// commands spell the rates in two ways; the spellings of one rate share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccDataRateRx
    {
        eDATA_RATE = 0,
        ClVicAt6_62Kb = eDATA_RATE,
        ClVccDataRateRxLow = eDATA_RATE,
        eHIGH_DATA_RATE = 1,
        ClVicAt26_48Kb = eHIGH_DATA_RATE,
        ClVccDataRateRxHigh = eHIGH_DATA_RATE,
        /// <summary>ISO 15693:2016, one subcarrier only.</summary>
        eDATA_RATE_FAST = 2,
        ClVicAt53_0Kb = eDATA_RATE_FAST,
        ClVccDataRateRxFastLow = eDATA_RATE_FAST,
        eHIGH_DATA_RATE_FAST = 3,
        ClVicAt106_0Kb = eHIGH_DATA_RATE_FAST,
        ClVccDataRateRxFastHigh = eHIGH_DATA_RATE_FAST
    }

    public static class VicinityRx
    {
        private static readonly string[] Rates = { "6.62", "26.48", "53", "106" };

        /// <summary>
        /// The card-to-reader rate and its subcarriers: "26.48 kbit/s, one subcarrier".
        /// </summary>
        public static string Name(EClVccDataRateRx dataRate, EClVccSubCarrier subCarrier)
        {
            return Rates[(int)dataRate] + " kbit/s, "
                   + (subCarrier == EClVccSubCarrier.ClVccOneSubcarrier ? "one subcarrier" : "two subcarriers");
        }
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
