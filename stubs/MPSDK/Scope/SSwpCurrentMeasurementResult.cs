// Stand-in for the SDK's result of an SWP line current measurement
// (MPSDK.Scope.SSwpCurrentMeasurementResult), in nA.
namespace MPSDK.Scope
{
    public struct SSwpCurrentMeasurementResult
    {
        public int SampleNb { get; set; }

        public int Average { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }
    }
}
