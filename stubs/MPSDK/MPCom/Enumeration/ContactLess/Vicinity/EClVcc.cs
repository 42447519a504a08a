// Stand-in for the SDK's ISO 15693 (vicinity) communication settings
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccCodingMode, EClVccSubCarrier,
// EClVccDataRateRx, VicinityRx and VcdCodingMode). The reader, sequencer and card-emulation
// commands spell the settings in several ways. The spellings of a data rate share its value; the
// editors list every coding mode and print the subcarrier by name, so each of their spellings has
// its own value, and the names below read the spellings of one setting alike.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccCodingMode
    {
        ClVccModeOneOutOfFour = 0,
        ClVccModeOneOutOf256 = 1,
        eVCD_ONE_OUTOF_4 = 2,
        eVCD_ONE_OUTOF_256 = 3
    }

    /// <summary>
    /// The spellings of one subcarrier come first, those of two after them.
    /// </summary>
    public enum EClVccSubCarrier
    {
        ClVicFourOverOne = 0,
        ClVccOneSubcarrier = 1,
        eONE_SUBCARRIER = 2,
        ClVccTwoSubcarriers = 3,
        eTWO_SUBCARRIERS = 4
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
            var one = subCarrier < EClVccSubCarrier.ClVccTwoSubcarriers;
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
        /// <summary>
        /// The reader's coding modes by their figures, the sequencer's in words, so that an
        /// editor listing every value tells them apart: "1 out of 4 (26.48 kbit/s)".
        /// </summary>
        public static string Name(this EClVccCodingMode codingMode)
        {
            switch (codingMode)
            {
                case EClVccCodingMode.eVCD_ONE_OUTOF_4:
                    return "1 out of 4 (26.48 kbit/s)";
                case EClVccCodingMode.eVCD_ONE_OUTOF_256:
                    return "1 out of 256 (1.65 kbit/s)";
                case EClVccCodingMode.ClVccModeOneOutOfFour:
                    return "One out of four (26.48 kbit/s)";
                default:
                    return "One out of 256 (1.65 kbit/s)";
            }
        }
    }
}
