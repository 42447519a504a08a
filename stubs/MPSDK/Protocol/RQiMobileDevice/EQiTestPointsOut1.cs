// Stand-in for the SDK's signals of test point output 1 (MPSDK.Protocol.RQiMobileDevice.EQiTestPointsOut1).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiTestPointsOut1 : ushort
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("Rectified voltage")] RectifiedVoltage,
        [EnumDisplayName("Modulation")] Modulation
    }
}
