// Stand-in for the SDK's load modulation amplitude test of the instrument
// (MPSDK.Test.ILoadModulationAmplitudeTest and ETestInterface).
using MPSDK.MPCom;

namespace MPSDK.Test
{
    public enum ETestInterface
    {
        LoadModulationAmplitude = 1,
        TestRfFieldMeasurement = 2
    }

    public interface ILoadModulationAmplitudeTest
    {
        void LMAStartMeasure();

        CLMAMeasurementResult LMAGetMeasure();

        void LMAStopMeasure();
    }
}
