// Stand-in for the SDK's stop watch actions (MPSDK.Protocol.R7816Ll.EStopWatch).
namespace MPSDK.Protocol.R7816Ll
{
    public enum EStopWatch
    {
        SW_TIME = 0,
        SW_ENABLE = 1,
        SW_DISABLE = 2
    }
}
