// Stand-in for the SDK's FOD calibration methods (MPSDK.Protocol.RQiBaseStation.EQiFodCalibrationMethod).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiFodCalibrationMethod
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("Light and connected load")] LightAndConnectedLoad,
        [EnumDisplayName("Light load only")] LightLoad
    }
}
