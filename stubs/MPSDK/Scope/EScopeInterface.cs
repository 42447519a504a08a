// Stand-in for the SDK's identifiers of the instrument's acquisition functions
// (MPSDK.Scope.EScopeInterface). The plug-in names each function in several ways; the names of
// one function share its value.
namespace MPSDK.Scope
{
    public enum EScopeInterface
    {
        Spy = 1,
        // ILowFreqMeasureCurrent
        CurrentMeasure = 2,
        LowFreqMeasureCurrent = CurrentMeasure,
        LowFreq_MeasureCurrent = CurrentMeasure,
        // ILowFreqMeasureVoltage
        LowFreqMeasureVoltage = 3,
        LowFreq_MeasureVoltage = LowFreqMeasureVoltage,
        // IBurstClMeasure (TCL3BurstClMeasure)
        BurstClMeasure = 4,
        Burst_RsaAndCardEmulation = BurstClMeasure,
        TCL3Burst = BurstClMeasure,
        One = BurstClMeasure
    }
}
