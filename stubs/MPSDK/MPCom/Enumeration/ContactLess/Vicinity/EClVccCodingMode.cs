// Stand-in for the SDK's ISO 15693 reader-to-card codings
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccCodingMode) and their names
// (VcdCodingMode and the Name extension). The reader commands and the sequencer spell the codings
// in two ways; both build their choice lists from Enum.GetValues keyed by name, so each spelling
// keeps a value and a name of its own.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccCodingMode
    {
        eVCD_ONE_OUTOF_4 = 0,
        eVCD_ONE_OUTOF_256 = 1,
        ClVccModeOneOutOfFour = 2,
        ClVccModeOneOutOf256 = 3
    }

    public static class VcdCodingMode
    {
        public static string Name(this EClVccCodingMode codingMode)
        {
            switch (codingMode)
            {
                case EClVccCodingMode.eVCD_ONE_OUTOF_4:
                    return "1 out of 4 (26.48 kbit/s)";
                case EClVccCodingMode.eVCD_ONE_OUTOF_256:
                    return "1 out of 256 (1.65 kbit/s)";
                case EClVccCodingMode.ClVccModeOneOutOfFour:
                    return "1 out of 4";
                default:
                    return "1 out of 256";
            }
        }
    }
}
