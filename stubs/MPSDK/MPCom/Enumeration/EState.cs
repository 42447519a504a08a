// Stand-in for the SDK's on/off state (MPSDK.MPCom.Enumeration.EState). The spellings of one
// state share its value.
namespace MPSDK.MPCom.Enumeration
{
    public enum EState
    {
        OFF = 0,
        ON = 1,
        On = ON
    }
}
