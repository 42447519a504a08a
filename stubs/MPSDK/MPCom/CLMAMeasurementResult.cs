// Stand-in for the SDK's load modulation amplitude measurement (MPSDK.MPCom.CLMAMeasurementResult),
// in mV.
namespace MPSDK.MPCom
{
    public class CLMAMeasurementResult
    {
        public int Average { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        /// <summary>
        /// Peak to peak, in mV.
        /// </summary>
        public int MaximumAmplitude { get; set; }
    }
}
