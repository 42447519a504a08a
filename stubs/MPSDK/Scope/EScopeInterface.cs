// Stand-in for the SDK's identifiers of the instrument's acquisition functions
// (MPSDK.Scope.EScopeInterface).
namespace MPSDK.Scope
{
    public enum EScopeInterface
    {
        Spy = 1,
        BURST_MEASURE = 2,
        BurstClMeasure_3 = 3,
        BurstCl = BurstClMeasure_3
    }
}
