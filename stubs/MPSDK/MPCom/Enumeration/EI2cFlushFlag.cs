// Stand-in for the SDK's I²C buffer flush choice (MPSDK.MPCom.Enumeration.EI2cFlushFlag).
namespace MPSDK.MPCom.Enumeration
{
    public enum EI2cFlushFlag
    {
        RxFlush = 1,
        TxFlush = 2,
        BothFlush = 3
    }
}
