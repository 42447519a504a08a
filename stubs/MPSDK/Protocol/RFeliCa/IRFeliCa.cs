// Stand-in for the SDK's FeliCa protocol layer (MPSDK.Protocol.RFeliCa.IRFeliCa).
namespace MPSDK.Protocol.RFeliCa
{
    public interface IRFeliCa : IR14443
    {
    }
}
