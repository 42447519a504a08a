// Stand-in for the SDK's identifiers of the instrument's acquisition functions
// (MPSDK.Scope.EScopeInterface). The plug-in names each function in several ways; the names of
// one function share its value.
namespace MPSDK.Scope
{
    public enum EScopeInterface
    {
        Spy = 1,
        SwpLowFrequencyMeasure = 2,
        BURST_MEASURE = 3,
        // ILowFreqMeasureCurrent
        CurrentMeasure = 4,
        LowFreqMeasureCurrent = CurrentMeasure,
        LowFreq_MeasureCurrent = CurrentMeasure,
        // ILowFreqMeasureVoltage
        LowFreqMeasureVoltage = 5,
        LowFreq_MeasureVoltage = LowFreqMeasureVoltage,
        // IBurstClMeasure (TCL3BurstClMeasure)
        BurstClMeasure = 6,
        Burst_RsaAndCardEmulation = BurstClMeasure,
        TCL3Burst = BurstClMeasure,
        One = BurstClMeasure,
        BurstClMeasure_3 = BurstClMeasure,
        BurstCl = BurstClMeasure
    }
}
