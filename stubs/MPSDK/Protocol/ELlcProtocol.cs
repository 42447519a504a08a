// Stand-in for the SDK's Logical Link Control protocols of the SWP line (MPSDK.Protocol.ELlcProtocol).
// The commands build their lists from the names, and fall back to the first (SHDLC) for an unknown one.
// The editors name some protocols otherwise (A for SHDLC, B for the ACT of ANALOG, F for CLT, the
// SHDLC I-frame of the HCP packets): those names share the value, so both sides print them alike.
namespace MPSDK.Protocol
{
    public enum ELlcProtocol
    {
        SHDLC = 0,
        A = SHDLC,
        IFRAME_SHLDC = SHDLC,
        CLT = 1,
        F = CLT,
        RAW = 2,
        CLF = 3,
        ANALOG = 4,
        B = ANALOG,
        NONE = 5,
        SWP = 6
    }
}
