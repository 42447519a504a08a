// Stand-in for the SDK's display names of its protocol layers (MPSDK.Protocol.EProtocolName), the
// prefix of the command names: "LLC:Activate".
namespace MPSDK.Protocol
{
    public static class EProtocolName
    {
        public const string RLlc = "LLC";
    }
}
