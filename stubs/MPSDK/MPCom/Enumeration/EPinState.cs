// Stand-in for the SDK's logic levels of a pin or an output (MPSDK.MPCom.Enumeration.EPinState
// and EOnOffState). The commands print the level they hold by name, so each spelling has its own
// value; the output command writes EnumPinStateOff and EnumPinStateOn as the levels 0 and 1.
namespace MPSDK.MPCom.Enumeration
{
    public enum EPinState
    {
        EnumPinStateOff = 0,
        EnumPinStateOn = 1,
        LOW = 2,
        HIGH = 3
    }

    public enum EOnOffState
    {
        EnumStateOff = 0,
        EnumStateOn = 1
    }
}
