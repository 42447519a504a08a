// Stand-in for the SDK's replacement replies to a type-2 request
// (MPSDK.Protocol.RQiBaseStation.EQiType2ReplacementReply).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiBaseStation
{
    public enum EQiType2ReplacementReply
    {
        [EnumDisplayName("Timeout")] Timeout,
        [EnumDisplayName("Reply")] Reply,
        [EnumDisplayName("Custom")] Custom
    }
}
