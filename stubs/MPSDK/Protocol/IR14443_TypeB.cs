// Stand-in for the SDK's ISO 14443 Type B protocol layer (MPSDK.Protocol.IR14443_TypeB).
namespace MPSDK.Protocol
{
    public interface IR14443_TypeB : IR14443
    {
    }
}
