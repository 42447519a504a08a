// Part of the instrument stand-in: its SWP line current measurement
// (MPSDK.Scope.CLowFreqMeasureSwpCurrent). It measures nothing: each sample of the last measure
// started is the line current its creator gives it.
using MPSDK.Coupler;

namespace MPSDK.Scope
{
    public class CLowFreqMeasureSwpCurrent : ILowFreqMeasureSwpCurrent
    {
        private readonly CCoupler _coupler;
        private int _nbSamples;

        public CLowFreqMeasureSwpCurrent(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// The current drawn on the SWP line, in nA.
        /// </summary>
        public int Current { get; set; }

        public void StartMeasure(int nbSamples)
        {
            _coupler.Record("StartMeasure", nbSamples);
            _nbSamples = nbSamples;
        }

        public SSwpCurrentMeasurementResult GetMeasurements()
        {
            _coupler.Record("GetMeasurements");
            return new SSwpCurrentMeasurementResult { SampleNb = _nbSamples, Average = Current, Minimum = Current, Maximum = Current };
        }
    }
}
