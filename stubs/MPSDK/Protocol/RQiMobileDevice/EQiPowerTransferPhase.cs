// Stand-in for the SDK's power transfer phases, receiver side
// (MPSDK.Protocol.RQiMobileDevice.EQiPowerTransferPhase).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiPowerTransferPhase
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("Ping")] Ping,
        [EnumDisplayName("Identification")] Identification,
        [EnumDisplayName("Configuration")] Configuration,
        [EnumDisplayName("Negotiation")] Negotiation,
        [EnumDisplayName("Power transfer")] Power,
        [EnumDisplayName("From start")] FromStart
    }
}
