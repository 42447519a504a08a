// Stand-in for the SDK's power transfer phases, transmitter side
// (MPSDK.Protocol.RQiBaseStation.EQiPowerTransferPhase).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    /// <summary>
    /// Six transmitter phases, each with a display name.
    /// </summary>
    public enum EQiPowerTransferPhase
    {
        [EnumDisplayName("Ping")] Ping,
        [EnumDisplayName("Identification")] Identification,
        [EnumDisplayName("Configuration")] Configuration,
        [EnumDisplayName("Negotiation")] Negotiation,
        [EnumDisplayName("Calibration")] Calibration,
        [EnumDisplayName("Power transfer")] Power
    }
}
