// Stand-in for the SDK's power transmitter test points (MPSDK.Protocol.RQiBaseStation.EQiTestPoints).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    /// <summary>
    /// Five test point codes, 0 to 4, stored as ushort.
    /// </summary>
    public enum EQiTestPoints : ushort
    {
        [EnumDisplayName("None")] None,
        [EnumDisplayName("Inverter voltage")] InverterVoltage,
        [EnumDisplayName("Coil current")] CoilCurrent,
        [EnumDisplayName("Demodulated signal")] DemodulatedSignal,
        [EnumDisplayName("Decoded bits")] DecodedBits
    }
}
