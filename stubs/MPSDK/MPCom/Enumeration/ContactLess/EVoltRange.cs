// Stand-in for the SDK's vertical ranges of the instrument's RF voltmeter and analog capture
// (MPSDK.MPCom.Enumeration.ContactLess.EVoltRange and VoltRangeHelper).
using MPModel.Tools.Enums;

namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EVoltRange
    {
        [EnumDisplayName("Direct capacitive coupling")] DirectCapaCoupling = 0,
        [EnumDisplayName("0.5 V")] Range500mV = 1,
        [EnumDisplayName("1 V")] Range1V = 2,
        [EnumDisplayName("2 V")] Range2V = 3,
        [EnumDisplayName("5 V")] Range5V = 4,
        [EnumDisplayName("10 V")] Range10V = 5,
        [EnumDisplayName("1 V")] VoltRange1000 = Range1V
    }

    public static class VoltRangeHelper
    {
        public static string GetName(EVoltRange range)
        {
            return range.GetDisplayName();
        }
    }
}
