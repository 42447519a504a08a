// Stand-in for the SDK's display names of the instrument's modules (MPSDK.Protocol.CModules), the
// prefix of the command names: "SWP:Send Data".
namespace MPSDK.Protocol
{
    public static class CModules
    {
        public const string SWP = "SWP";
    }
}
