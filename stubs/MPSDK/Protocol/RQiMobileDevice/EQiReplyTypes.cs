// Stand-in for the SDK's replies expected to a packet (MPSDK.Protocol.RQiMobileDevice.EQiReplyTypes).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiReplyTypes
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("NAK")] NAK,
    }
}
