// Stand-in for the SDK's ISO 15693 (vicinity) communication settings
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccCodingMode, EClVccSubCarrier,
// EClVccDataRateRx, VicinityRx and VcdCodingMode). The reader and card-emulation commands spell
// the settings in several ways; the spellings of one setting share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccCodingMode
    {
        ClVccModeOneOutOfFour = 0,
        eVCD_ONE_OUTOF_4 = ClVccModeOneOutOfFour,
        ClVccModeOneOutOf256 = 1,
        eVCD_ONE_OUTOF_256 = ClVccModeOneOutOf256
    }

    public enum EClVccSubCarrier
    {
        ClVicFourOverOne = 0,
        ClVccOneSubcarrier = ClVicFourOverOne,
        eONE_SUBCARRIER = ClVicFourOverOne,
        ClVccTwoSubcarriers = 1,
        eTWO_SUBCARRIERS = ClVccTwoSubcarriers
    }

    public enum EClVccDataRateRx
    {
        ClVicAt6_62Kb = 0,
        ClVccDataRateRxLow = ClVicAt6_62Kb,
        eDATA_RATE = ClVicAt6_62Kb,
        ClVicAt26_48Kb = 1,
        ClVccDataRateRxHigh = ClVicAt26_48Kb,
        eHIGH_DATA_RATE = ClVicAt26_48Kb,
        /// <summary>ISO 15693:2016, one subcarrier only.</summary>
        ClVicAt53_0Kb = 2,
        ClVccDataRateRxFastLow = ClVicAt53_0Kb,
        eDATA_RATE_FAST = ClVicAt53_0Kb,
        ClVicAt106_0Kb = 3,
        ClVccDataRateRxFastHigh = ClVicAt106_0Kb,
        eHIGH_DATA_RATE_FAST = ClVicAt106_0Kb
    }

    public static class VicinityRx
    {
        /// <summary>
        /// The card-to-reader rate, which depends on the number of subcarriers: "Low (6.62 kbit/s)".
        /// </summary>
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

    public static class VcdCodingMode
    {
        public static string Name(this EClVccCodingMode codingMode)
        {
            return codingMode == EClVccCodingMode.eVCD_ONE_OUTOF_4 ? "1 out of 4 (26.48 kbit/s)" : "1 out of 256 (1.65 kbit/s)";
        }
    }
}
