// Stand-in for the SDK's ISO 15693 (vicinity) communication settings
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccCodingMode, EClVccSubCarrier,
// EClVccDataRateRx, VicinityRx and VcdCodingMode). The reader and card-emulation commands spell
// the settings in two ways; the spellings of one setting share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccCodingMode
    {
        ClVccModeOneOutOfFour = 0,
        ClVccModeOneOutOf256 = 1
    }

    public enum EClVccSubCarrier
    {
        ClVicFourOverOne = 0,
        ClVccOneSubcarrier = ClVicFourOverOne,
        ClVccTwoSubcarriers = 1
    }

    public enum EClVccDataRateRx
    {
        ClVicAt6_62Kb = 0,
        ClVccDataRateRxLow = ClVicAt6_62Kb,
        ClVicAt26_48Kb = 1,
        ClVccDataRateRxHigh = ClVicAt26_48Kb,
        ClVicAt53_0Kb = 2,
        ClVccDataRateRxFastLow = ClVicAt53_0Kb,
        ClVicAt106_0Kb = 3,
        ClVccDataRateRxFastHigh = ClVicAt106_0Kb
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

    public static class VcdCodingMode
    {
        public static string Name(EClVccCodingMode codingMode)
        {
            return codingMode == EClVccCodingMode.ClVccModeOneOutOfFour ? "1 out of 4" : "1 out of 256";
        }
    }
}
