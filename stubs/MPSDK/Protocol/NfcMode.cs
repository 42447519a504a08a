// Stand-in for the SDK's NFC modes as the instrument's settings give them (MPSDK.Protocol.NfcMode).
namespace MPSDK.Protocol
{
    public enum NfcMode
    {
        Passive = 0,
        Active = 1
    }
}
