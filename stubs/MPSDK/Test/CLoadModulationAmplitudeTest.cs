// Part of the instrument stand-in: its load modulation amplitude test
// (MPSDK.Test.CLoadModulationAmplitudeTest). It measures nothing: it returns the amplitudes its
// creator gives it.
using MPSDK.Coupler;
using MPSDK.MPCom;

namespace MPSDK.Test
{
    public class CLoadModulationAmplitudeTest : ILoadModulationAmplitudeTest
    {
        private readonly CCoupler _coupler;

        public CLoadModulationAmplitudeTest(CCoupler coupler)
        {
            _coupler = coupler;
            Measure = new CLMAMeasurementResult();
        }

        public CLMAMeasurementResult Measure { get; set; }

        public void LMAStartMeasure()
        {
            _coupler.Record("LMAStartMeasure");
        }

        public CLMAMeasurementResult LMAGetMeasure()
        {
            _coupler.Record("LMAGetMeasure");
            return Measure;
        }

        public void LMAStopMeasure()
        {
            _coupler.Record("LMAStopMeasure");
        }
    }
}
