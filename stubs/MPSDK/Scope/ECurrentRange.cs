// Stand-in for the SDK's current ranges of the contact measurement (MPSDK.Scope.ECurrentRange).
using MPModel.Tools.Enums;

namespace MPSDK.Scope
{
    public enum ECurrentRange
    {
        [EnumDisplayName("µA")] Range_uA = 0,
        [EnumDisplayName("1 mA")] Range_1mA = 1,
        CURRENT_RANGE_1A = 2
    }
}
