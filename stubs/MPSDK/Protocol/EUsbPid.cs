// Stand-in for the SDK's USB token packet identifiers (MPSDK.Protocol.EUsbPid), with their PID
// bytes.
namespace MPSDK.Protocol
{
    public enum EUsbPid
    {
        SETUP = 0x2D,
        IN = 0x69,
        OUT = 0xE1
    }
}
