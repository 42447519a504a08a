// Stand-in for the SDK's ISO 15693 protocol layer (MPSDK.Protocol.IR15693); the commands here
// only ask whether the instrument offers it.
namespace MPSDK.Protocol
{
    public interface IR15693
    {
    }
}
