// Stand-in for the SDK's signals of test point output 2 (MPSDK.Protocol.RQiMobileDevice.EQiTestPointsOut2).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiTestPointsOut2 : ushort
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("Load current")] LoadCurrent,
        [EnumDisplayName("Demodulated FSK")] DemodulatedFsk
    }
}
