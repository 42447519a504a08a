// Stand-in for the SDK's current demodulator types (MPSDK.Protocol.RQiBaseStation.EQiIdemodulatorType).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiIdemodulatorType
    {
        [EnumDisplayName("Default")] Default,
        [EnumDisplayName("Current")] Current,
        [EnumDisplayName("Voltage")] Voltage
    }
}
