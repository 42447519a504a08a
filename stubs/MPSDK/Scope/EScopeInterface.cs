// Stand-in for the SDK's identifiers of the instrument's acquisition functions
// (MPSDK.Scope.EScopeInterface).
namespace MPSDK.Scope
{
    public enum EScopeInterface
    {
        Spy = 1,
        SwpLowFrequencyMeasure = 2,
        BURST_MEASURE = 3
    }
}
