// Stand-in for the SDK's reactions to an End Power Transfer packet
// (MPSDK.Protocol.RQiBaseStation.EQiEndPowerTransferBehavior).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiEndPowerTransferBehavior
    {
        [EnumDisplayName("Stop power transfer")] Stop,
        [EnumDisplayName("Restart power transfer")] Restart,
        [EnumDisplayName("Ignore")] Ignore
    }
}
