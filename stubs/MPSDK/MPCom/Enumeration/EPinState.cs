// Stand-in for the SDK's logic levels of a pin or an output (MPSDK.MPCom.Enumeration.EPinState
// and EOnOffState). The spellings of one level share its value.
namespace MPSDK.MPCom.Enumeration
{
    public enum EPinState
    {
        EnumPinStateOff = 0,
        LOW = EnumPinStateOff,
        EnumPinStateOn = 1,
        HIGH = EnumPinStateOn
    }

    public enum EOnOffState
    {
        EnumStateOff = 0,
        EnumStateOn = 1
    }
}
