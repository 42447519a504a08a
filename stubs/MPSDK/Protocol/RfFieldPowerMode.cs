// Stand-in for the SDK's units of an RF field strength (MPSDK.Protocol.RfFieldPowerMode).
namespace MPSDK.Protocol
{
    public enum RfFieldPowerMode
    {
        Percent = 1,
        PerThousand = 4,
        Mv = 7
    }
}
