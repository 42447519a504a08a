// Stand-in for the SDK's low-frequency measurement of the SWP line current
// (MPSDK.Scope.ILowFreqMeasureSwpCurrent).
namespace MPSDK.Scope
{
    public interface ILowFreqMeasureSwpCurrent
    {
        /// <summary>
        /// Starts sampling the current, 1 to 512 samples.
        /// </summary>
        void StartMeasure(int nbSamples);

        SSwpCurrentMeasurementResult GetMeasurements();
    }
}
