// Stand-in for the SDK's contact pins as interrupt sources (MPSDK.MPCom.EPins).
namespace MPSDK.MPCom
{
    public enum EPins
    {
        NO = 0
    }
}
