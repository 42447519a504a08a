// Stand-in for the SDK's Logical Link Control protocols of the SWP line (MPSDK.Protocol.ELlcProtocol).
// The commands build their lists from the names, and fall back to the first (SHDLC) for an unknown one.
// The LLC reset editor offers three more (A, B and F); the frame commands list every value by its
// name, so each name has a value of its own.
namespace MPSDK.Protocol
{
    public enum ELlcProtocol
    {
        SHDLC = 0,
        CLT = 1,
        RAW = 2,
        CLF = 3,
        ANALOG = 4,
        NONE = 5,
        SWP = 6,
        IFRAME_SHLDC = 7,
        A = 8,
        B = 9,
        F = 10
    }
}
