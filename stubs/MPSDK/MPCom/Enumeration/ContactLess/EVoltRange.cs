// Stand-in for the SDK's vertical ranges of the analog capture
// (MPSDK.MPCom.Enumeration.ContactLess.EVoltRange and VoltRangeHelper).
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EVoltRange
    {
        VoltRange1000 = 0
    }

    public static class VoltRangeHelper
    {
        public static string GetName(EVoltRange range)
        {
            return range == EVoltRange.VoltRange1000 ? "1000 mV" : range.ToString();
        }
    }
}
