// Stand-in for the SDK's ISO/IEC 7816-3 settings (MPSDK.Protocol): convention, parity, clock
// stop and line locking.
namespace MPSDK.Protocol
{
    public enum EConvention
    {
        Direct = 0x3B,
        Inverse = 0x3F
    }

    public enum EParity
    {
        Even,
        Odd,
        Mark,
        Space
    }

    public enum EClockStop
    {
        Artery_ISO7816_Clock_Stop_High = 12,
        Artery_ISO7816_Clock_Stop_Low = 13,
        Artery_ISO7816_Clock_Resume = 14
    }

    public enum EChannelIdentifier
    {
        ByIndex,
        Iso7816,
        Swp
    }

    public enum ELockStatus
    {
        WaitClock,
        Locked,
        LockIOWithDelay
    }
}
