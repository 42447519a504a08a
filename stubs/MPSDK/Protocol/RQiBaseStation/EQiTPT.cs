// Stand-in for the SDK's power transmitter types (MPSDK.Protocol.RQiBaseStation.EQiTPT).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiTPT
    {
        [EnumDisplayName("No TPT")] NoTpt,
        [EnumDisplayName("A1")] A1
    }
}
