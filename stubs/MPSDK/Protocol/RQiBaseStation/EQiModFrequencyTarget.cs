// Stand-in for the SDK's frequency modulation targets (MPSDK.Protocol.RQiBaseStation.EQiModFrequencyTarget).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiModFrequencyTarget
    {
        [EnumDisplayName("Operating frequency")] OperatingFrequency,
        [EnumDisplayName("Duty cycle")] DutyCycle,
        [EnumDisplayName("Phase ratio")] PhaseRatio
    }
}
