// Stand-in for the SDK's sample counts of a burst measurement (MPSDK.Scope.EBurstSampleCount).
namespace MPSDK.Scope
{
    public enum EBurstSampleCount
    {
        BURST_32K_SAMPLES,
        BURST_64K_SAMPLES,
        BURST_128K_SAMPLES,
        BURST_256K_SAMPLES,
        BURST_512K_SAMPLES
    }
}
