// Stand-in for the SDK's MIFARE request modes (MPSDK.MPCom.Enumeration.ContactLess.EMifareRequestMode):
// the cards in the idle state only, or all of them, halted ones too.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public enum EMifareRequestMode
    {
        IDLE = 0,
        ALL = 1
    }
}
