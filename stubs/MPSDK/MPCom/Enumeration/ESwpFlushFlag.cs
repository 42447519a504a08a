// Stand-in for the SDK's SWP buffer flush choices (MPSDK.MPCom.Enumeration.ESwpFlushFlag).
namespace MPSDK.MPCom.Enumeration
{
    public enum ESwpFlushFlag
    {
        BOTHDIR = 3
    }
}
