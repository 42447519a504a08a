// Part of the instrument stand-in: its measurement of the RF field
// (MPSDK.Test.RfFieldMeasurement.CRfFieldMeasurement). It measures nothing: it returns the
// voltage its creator gives it.
using MPSDK.Coupler;

namespace MPSDK.Test.RfFieldMeasurement
{
    public class CRfFieldMeasurement : IRfFieldMeasurement
    {
        private readonly CCoupler _coupler;

        public CRfFieldMeasurement(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// In mV.
        /// </summary>
        public uint Vov { get; set; }

        public uint GetVovMeasurement(uint durationMs)
        {
            _coupler.Record("GetVovMeasurement", durationMs);
            return Vov;
        }
    }
}
