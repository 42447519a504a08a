// Stand-in for the SDK's reactions to a received power error (MPSDK.Protocol.RQiMobileDevice.EQiErrorAction).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiErrorAction
    {
        [EnumDisplayName("Nothing")] None,
        [EnumDisplayName("Send End Power Transfer")] EndPowerTransfer,
        [EnumDisplayName("Stop")] Stop
    }
}
