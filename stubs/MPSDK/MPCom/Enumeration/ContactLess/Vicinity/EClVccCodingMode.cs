// Stand-in for the SDK's ISO 15693 reader-to-card codings
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccCodingMode) and their names
// (VcdCodingMode and the Name extension).
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccCodingMode
    {
        eVCD_ONE_OUTOF_4 = 0,
        eVCD_ONE_OUTOF_256 = 1
    }

    public static class VcdCodingMode
    {
        public static string Name(this EClVccCodingMode codingMode)
        {
            return codingMode == EClVccCodingMode.eVCD_ONE_OUTOF_4 ? "1 out of 4 (26.48 kbit/s)" : "1 out of 256 (1.65 kbit/s)";
        }
    }
}
