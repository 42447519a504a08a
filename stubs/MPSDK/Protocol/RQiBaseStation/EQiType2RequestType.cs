// Stand-in for the SDK's type-2 request kinds (MPSDK.Protocol.RQiBaseStation.EQiType2RequestType).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiType2RequestType
    {
        [EnumDisplayName("Negotiation FCPT")] NegoFcpt,
        [EnumDisplayName("FOD")] Fod,
        [EnumDisplayName("Custom")] Custom
    }
}
