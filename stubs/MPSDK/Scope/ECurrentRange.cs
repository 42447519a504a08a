// Stand-in for the SDK's ranges of a current measurement (MPSDK.Scope.ECurrentRange).
namespace MPSDK.Scope
{
    public enum ECurrentRange
    {
        CURRENT_RANGE_1A
    }
}
