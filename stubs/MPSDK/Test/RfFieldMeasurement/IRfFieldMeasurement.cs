// Stand-in for the SDK's measurement of the RF field by the instrument
// (MPSDK.Test.RfFieldMeasurement.IRfFieldMeasurement).
namespace MPSDK.Test.RfFieldMeasurement
{
    public interface IRfFieldMeasurement
    {
        /// <summary>
        /// The average voltage of the internal voltmeter over the duration, in mV.
        /// </summary>
        uint GetVovMeasurement(uint durationMs);
    }
}
